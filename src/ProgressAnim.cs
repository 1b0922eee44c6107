using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the progress button: it shows the saved progress at start; a spark's arrival pulses it and
/// saves the progress.
/// </summary>
public class ProgressAnim : MonoBehaviour
{
	public GameController GameController;
	private Sequence _pulse;
	private Vector3 _scale;

	private void Start()
	{
		// The saved progress, shown as SaveProgress shows it.
		var progress = BaseProfile.instance.OpenCatsProgress;
		GameController.ProgressImage.fillAmount = progress * 0.01f;
		GameController.ProgressAnim.fillAmount = GameController.ProgressImage.fillAmount;
		GameController.PlanetPopup.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().fillAmount = progress * 0.01f;
		GameController.ProgressText.text = (System.Math.Round(progress, 2)) + "%";
	}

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
