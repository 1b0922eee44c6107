using System.Collections.Generic;
using UnityEngine;

public class Cat : MonoBehaviour
{
	// The live creatures, kept so a level's count can be saved when it changes.
	private static readonly List<Cat> Alive = new List<Cat>();
	private const float Speed = 0.6f;
	private const float CoinPeriod = 2f;

	public GameController GameController;
	public GameObject MagnetoPopup;
	public SpriteRenderer Body;
	public SpriteRenderer Mark;
	public Sprite UpgradeSprite;
	public int CatLevel;
	public int Layer;
	public Vector3 StartScale;
	public bool IsHided;
	public bool IsTransition;
	public bool IsStartMerging;
	private GOStack<Fish> _fishStack;
	private int _upgradeLevel;
	private bool _isReady;
	private bool _isDragged;
	private Vector3 _target;
	private float _wait;
	private float _coinTime;

	public void SetStartState(int level, Sprite sprite, bool isRessurect, int upgradeLevel, GOStack<Fish> fishStack)
	{
		CatLevel = level;
		Layer = level / 6;
		Body.sprite = sprite;
		StartScale = transform.localScale;
		_fishStack = fishStack;
		SetUpgradeLevel(upgradeLevel);
		// One plane for all creatures, so merge distances do not depend on where they were made.
		var position = transform.position;
		transform.position = new Vector3(position.x, position.y, 0f);
		Alive.Add(this);
		// A restored creature is already in the saved counts.
		if (!isRessurect)
		{
			SaveCount(level);
		}
		GoToRandomPoint();
	}

	public Renderer GetRenderer(int index)
	{
		return index == 0 ? Body : Mark;
	}

	public CircleCollider2D GetCollider()
	{
		return GetComponent<CircleCollider2D>();
	}

	public void SetReady(bool ready)
	{
		_isReady = ready;
		_isDragged = _isDragged && ready;
	}

	public void GoToRandomPoint()
	{
		var area = GameController.GameArea;
		_target = new Vector3(Random.Range(area.xMin, area.xMax), Random.Range(area.yMin, area.yMax), 0f);
		_wait = 0f;
		_isReady = true;
	}

	public void SetSortingOrderLayer(string layerName)
	{
		Body.sortingLayerName = layerName;
		Mark.sortingLayerName = layerName;
	}

	public void SetSortingOrderId(int id)
	{
		Body.sortingOrder = id;
		Mark.sortingOrder = id + 1;
	}

	public void SetUpgradeLevel(int upgradeLevel)
	{
		_upgradeLevel = upgradeLevel;
		Mark.sprite = upgradeLevel > 0 ? UpgradeSprite : null;
	}

	public int GetCoinsGenerating()
	{
		return (2 << CatLevel) * (1 + _upgradeLevel);
	}

	public void Death()
	{
		_isReady = false;
		Alive.Remove(this);
		SaveCount(CatLevel);
		Destroy(gameObject);
	}

	private static void SaveCount(int level)
	{
		BaseProfile.instance.SetCatAtGame(level + 1, Alive.FindAll(c => c.CatLevel == level).Count);
	}

	private void OnDestroy()
	{
		Alive.Remove(this);
	}

	private void OnMouseDown()
	{
		if (_isReady && !IsHided && !IsStartMerging && !MagnetoPopup.activeSelf)
		{
			_isDragged = true;
			GameController.catPickUp.Play();
		}
	}

	private void OnMouseDrag()
	{
		if (_isDragged)
		{
			var point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(point.x, point.y, transform.position.z);
		}
	}

	private void OnMouseUp()
	{
		if (_isDragged)
		{
			_isDragged = false;
			_wait = 1f;
			GameController.CheckDroppedCatPosition(this, CatLevel);
		}
	}

	private void Update()
	{
		_coinTime += Time.deltaTime;
		if (_coinTime >= CoinPeriod)
		{
			_coinTime -= CoinPeriod;
			GameController.IncreaseScoreAmount(GetCoinsGenerating());
			if (!IsHided)
			{
				_fishStack.Get().Rise(transform.position);
			}
		}

		if (!_isReady || _isDragged)
		{
			return;
		}
		if (_wait > 0f)
		{
			_wait -= Time.deltaTime;
			if (_wait <= 0f)
			{
				GoToRandomPoint();
			}
			return;
		}
		var distance = Mathf.Sqrt((_target - transform.position).sqrMagnitude);
		var step = Speed * Time.deltaTime;
		if (distance <= step)
		{
			transform.position = _target;
			_wait = Random.Range(1f, 3f);
		}
		else
		{
			transform.position = Vector3.Lerp(transform.position, _target, step / distance);
		}
	}
}
