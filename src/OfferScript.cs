/*
 * Displays one offer by putting the given sprite into CatImage and the given name into CatName.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfferScript : MonoBehaviour
{
	public Image CatImage;
	public Text CatName;

	public void SetOffer(Sprite sprite, string catName)
	{
		CatImage.sprite = sprite;
		CatName.text = catName;
	}
}
