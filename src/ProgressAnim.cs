using DG.Tweening;
using UnityEngine;

/// <summary>
/// On the progress button: a spark's arrival pulses it and saves the progress.
/// </summary>
public class ProgressAnim : MonoBehaviour
{
	public GameController GameController;
	private Sequence _pulse;
	private Vector3 _scale;

	public void Anim()
	{
		if (_pulse == null)
		{
			_scale = transform.localScale;
		}
		else
		{
			_pulse.Kill();
		}
		transform.localScale = _scale;
		_pulse = DOTween.Sequence();
		_pulse.Append(transform.DOScale(_scale * 1.2f, 0.15f));
		_pulse.Append(transform.DOScale(_scale, 0.15f));
		GameController.SaveProgress();
	}
}
