using System.Collections.Generic;
using UnityEngine;

public class Crate : MonoBehaviour
{
	// The live crates, kept so the saved counts can be written when they change.
	private static readonly List<Crate> Alive = new List<Crate>();
	// Crates made at start-up (restored and owed for time away) not yet in a written count.
	private static int _madeAtStart;
	private const float FallSpeed = 10f;

	public int Level;
	public int Layer;
	public float DropPoint;

	public void SetStartState(int level, int layer, bool isTutorial, bool isGeneratedAtStart, float? yDrop = null)
	{
		Level = level;
		Layer = layer;
		var area = GameController.GameArea;
		DropPoint = yDrop ?? Random.Range(area.yMin + area.height * 0.1f, area.yMin + area.height * 0.4f);
		Alive.Add(this);
		if (isGeneratedAtStart)
		{
			_madeAtStart++;
			transform.position = new Vector3(transform.position.x, DropPoint, transform.position.z);
			return;
		}
		SaveCounts();
		if (!isTutorial)
		{
			BaseProfile.instance.lastCrateGeneratedTimestamp = GameController.GetCurrentTime();
		}
	}

	public CircleCollider2D GetCollider()
	{
		return GetComponent<CircleCollider2D>();
	}

	public void SetSortingOrderLayer(string layerName)
	{
		GetComponent<SpriteRenderer>().sortingLayerName = layerName;
	}

	public void SetSortingOrderId(int id)
	{
		GetComponent<SpriteRenderer>().sortingOrder = id;
	}

	public void Death()
	{
		Alive.Remove(this);
		SaveCounts();
		Destroy(gameObject);
	}

	/// <summary>
	/// Writes the live count of every level. The first write after start-up takes in the crates
	/// owed for time away (those made at start beyond the saved counts), so their period moves
	/// past lastCrateGeneratedTimestamp and they are not owed again at the next start.
	/// </summary>
	private static void SaveCounts()
	{
		var profile = BaseProfile.instance;
		for (var level = 0; level < 25; level++)
		{
			if (_madeAtStart > 0)
			{
				_madeAtStart -= profile.GetCrateAtGame(level + 1);
			}
			profile.SetCrateAtGame(level + 1, Alive.FindAll(c => c.Level == level).Count);
		}
		if (_madeAtStart > 0)
		{
			profile.lastCrateGeneratedTimestamp += _madeAtStart * (10 - profile.upd1lvl);
		}
		_madeAtStart = 0;
	}

	private void OnDestroy()
	{
		Alive.Remove(this);
		if (Alive.Count == 0)
		{
			_madeAtStart = 0;
		}
	}

	private void Update()
	{
		var position = transform.position;
		if (position.y > DropPoint)
		{
			transform.position = new Vector3(position.x, Mathf.Max(DropPoint, position.y - FallSpeed * Time.deltaTime), position.z);
		}
	}
}
