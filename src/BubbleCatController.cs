using UnityEngine;

/// <summary>
/// A creature in a bubble that flies to a world's button, then goes back to its stack.
/// </summary>
public class BubbleCatController : MonoBehaviour
{
	private const float Duration = 1f;
	private Vector3 _from;
	private Vector3 _to;
	private float _time;

	public void ShowAt(Vector3 position, Vector3 scale, Sprite sprite, Transform target)
	{
		GetComponent<SpriteRenderer>().sprite = sprite;
		transform.localScale = scale;
		transform.position = position;
		_from = position;
		// The target is a button of the overlay canvas, placed in screen pixels.
		var to = Camera.main.ScreenToWorldPoint(target.position);
		_to = new Vector3(to.x, to.y, position.z);
		_time = 0f;
	}

	private void Update()
	{
		_time += Time.deltaTime;
		transform.position = Vector3.Lerp(_from, _to, _time / Duration);
		if (_time >= Duration)
		{
			gameObject.SetActive(false);
		}
	}
}
