using System;
using Dordevel;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sells creatures for coins: element i is creature level i (profile level i + 1). Levels 1 to
/// max(1, catsOpened - 3) are on sale; each purchase of a level raises its price.
/// </summary>
public class CatShopController : MonoBehaviour
{
	public GameController Game;
	public CatShopElement[] Elements;

	public CatShopElement[] GetShopElements()
	{
		return Elements;
	}

	private void OnEnable()
	{
		for (var i = 0; i < Elements.Length; i++)
		{
			FillTextFields(i);
		}
	}

	private static bool IsForSale(int index)
	{
		return index + 1 <= Mathf.Max(1, BaseProfile.instance.catsOpened - 3);
	}

	public long GetCatPrice(int index)
	{
		return (long)(100 * Math.Pow(2.5, index) * Math.Pow(1.2, BaseProfile.instance.GetCatPurchased(index + 1)));
	}

	public void FillTextFields(int level)
	{
		var element = Elements[level];
		var opened = level <= BaseProfile.instance.catsOpened;
		element.Icon.sprite = opened ? Game.CatSprites[level] : null;
		element.NameText.text = Localizator.s(opened ? Game.CatSprites[level].name : "locked");
		element.PriceText.text = IsForSale(level) ? GameController.FormatPrice(GetCatPrice(level)) : Localizator.s("locked");
	}

	public void Buy(int index)
	{
		var profile = BaseProfile.instance;
		var price = GetCatPrice(index);
		// Refused when not on sale, short of coins, or when the creature's world is full.
		if (!IsForSale(index) || profile.coins < price || !Game.CanCreateCatForLayer(index / 6))
		{
			return;
		}
		profile.coins -= price;
		profile.SetCatPurchased(index + 1, profile.GetCatPurchased(index + 1) + 1);
		var area = GameController.GameArea;
		Game.SpawnCat(new Vector3(Random.Range(area.xMin, area.xMax), Random.Range(area.yMin, area.yMax), -100), index, false);
		Game.shopBuy.Play();
		Game.SetScore();
		FillTextFields(index);
	}
}
