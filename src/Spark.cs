using System;
using UnityEngine;

/// <summary>
/// One spark of a new creature: it flies to a point of the overlay canvas (screen pixels), calls
/// back on arrival and removes its spark group.
/// </summary>
public class Spark : MonoBehaviour
{
	private const float Duration = 0.7f;
	private Vector3 _from;
	private Vector3 _to;
	private float _time;
	private Action _onComplete;

	public void Move(Vector3 target, Action onComplete)
	{
		_from = transform.position;
		var to = Camera.main.ScreenToWorldPoint(target);
		_to = new Vector3(to.x, to.y, _from.z);
		_time = 0f;
		_onComplete = onComplete;
	}

	private void Update()
	{
		if (_onComplete == null)
		{
			return;
		}
		_time += Time.deltaTime;
		transform.position = Vector3.Lerp(_from, _to, _time / Duration);
		if (_time >= Duration)
		{
			var onComplete = _onComplete;
			_onComplete = null;
			onComplete();
			Destroy(transform.parent.gameObject);
		}
	}
}
