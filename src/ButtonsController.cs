using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A world button: its lock and the fill that shows the way to the next world.
/// </summary>
public class ButtonsController : MonoBehaviour
{
	public Image FillImage;
	public GameObject LockIcon;

	public bool LockState
	{
		get { return LockIcon.activeSelf; }
		set { LockIcon.SetActive(value); }
	}

	public void Fill(float percent)
	{
		FillImage.fillAmount = percent / 100f;
	}

	public void ShowFill()
	{
		FillImage.gameObject.SetActive(true);
	}

	public void HideFill()
	{
		FillImage.gameObject.SetActive(false);
	}
}
