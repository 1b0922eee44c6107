/*
 * Holds one cat shop row's icon, name and price texts, which CatShopController fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatShopElement : MonoBehaviour
{
	public Image Icon;
	public Text NameText;
	public Text PriceText;

	public Text GetPrice()
	{
		return PriceText;
	}
}
