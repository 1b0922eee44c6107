using Dordevel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells how many more creature levels open a locked world.
/// </summary>
public class PopupLocationController : MonoBehaviour
{
	public Sprite[] LocationSprites;
	public Image LocationImage;
	public Text MessageText;

	public void Show(int catsNeeded, int world)
	{
		LocationImage.sprite = LocationSprites[world];
		MessageText.text = string.Format(Localizator.s("location_message"), catsNeeded);
	}
}
