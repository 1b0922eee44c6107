/*
 * Update applies one shared timer to both the blink pulse and the 0.8-second linear move. Every
 * placement or move begins with StopMove, which clears all modes and the pending callback, so
 * Blink must follow Move for both to run.
 */
using System;
using UnityEngine;

/// <summary>
/// The tutorial's finger on its own canvas: placed and moved in screen pixels (world points are
/// converted), repeating a move while cycling, pulsing while it blinks.
/// </summary>
public class TutorialController : MonoBehaviour
{
	private const float Duration = 0.8f;
	public Transform Finger;
	private Vector3 _from;
	private Vector3 _to;
	private float _time;
	private bool _isMoving;
	private bool _isCycle;
	private bool _isBlinking;
	private Action _onComplete;

	public void SetPosition(Vector3 position, bool world)
	{
		StopMove();
		Finger.gameObject.SetActive(true);
		Finger.position = ToScreen(position, world);
	}

	public void Move(Vector3 target, Action onComplete, bool world = false)
	{
		StopMove();
		Finger.gameObject.SetActive(true);
		_from = Finger.position;
		_to = ToScreen(target, world);
		_onComplete = onComplete;
		_isMoving = true;
	}

	public void CycleMove(Vector3 from, Vector3 to, bool world)
	{
		SetPosition(from, world);
		Move(to, null, world);
		// Set after Move, whose StopMove clears it; each pass then restarts at the from point.
		_isCycle = true;
	}

	public void StopCycleMove()
	{
		// The current pass still reaches the target, then the move ends with no callback, as
		// CycleMove passes none.
		_isCycle = false;
	}

	public void StopMove()
	{
		_isMoving = false;
		_isCycle = false;
		_isBlinking = false;
		_onComplete = null;
		_time = 0f;
		Finger.localScale = Vector3.one;
	}

	public void Blink()
	{
		_isBlinking = true;
		// Resetting the shared timer also sends a running move back to its start.
		_time = 0f;
	}

	public void Hide()
	{
		StopMove();
		Finger.gameObject.SetActive(false);
	}

	private static Vector3 ToScreen(Vector3 position, bool world)
	{
		return world ? Camera.main.WorldToScreenPoint(position) : position;
	}

	private void Update()
	{
		_time += Time.deltaTime;
		if (_isBlinking)
		{
			Finger.localScale = Vector3.one * (1f + 0.2f * Mathf.Abs(Mathf.Sin(_time * 5f)));
		}
		if (!_isMoving)
		{
			return;
		}
		// Vector3.Lerp clamps the fraction at 1, so an overshooting frame lands exactly on the
		// target.
		Finger.position = Vector3.Lerp(_from, _to, _time / Duration);
		if (_time < Duration)
		{
			return;
		}
		_time = 0f;
		if (!_isCycle)
		{
			_isMoving = false;
			var onComplete = _onComplete;
			_onComplete = null;
			if (onComplete != null)
			{
				onComplete();
			}
		}
	}
}
