/*
 * Sells three coin upgrades whose levels live on BaseProfile.instance; a price is the base price
 * times 3 to the current level, so level 2 of upgrade 1 costs 1000 × 9 = 9000. Init refreshes the
 * level and price labels whenever the object is enabled. CheckTimer also lights GameController's
 * attention marker when an upgrade is both affordable and under its cap. Buy takes the coins,
 * raises the level, then refreshes score and labels.
 */
using System;
using Dordevel;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upgrades bought with coins: 0 = upd1lvl (crate period 10 - level s), 1 = upd3lvl (offline
/// cap), 2 = upd4lvl (the crates' creature level). The price triples with each level.
/// </summary>
public class UpgradeShopController : MonoBehaviour
{
	private static readonly string[] Keys = { "upgrade_crate_time", "upgrade_offline", "upgrade_crate_level" };
	private static readonly long[] BasePrices = { 500, 1000, 2000 };

	public GameController Game;
	public Text[] PriceTexts = new Text[3];
	public Text[] LevelTexts = new Text[3];

	public Text Price1Text
	{
		get { return PriceTexts[0]; }
	}

	private void OnEnable()
	{
		Init();
	}

	private static int GetLevel(int upgrade)
	{
		var profile = BaseProfile.instance;
		return upgrade == 0 ? profile.upd1lvl : upgrade == 1 ? profile.upd3lvl : profile.upd4lvl;
	}

	/// <summary>
	/// Upgrade 2's cap follows catsOpened: 0 until five are opened, and 3 with seven opened.
	/// </summary>
	private static int GetMaxLevel(int upgrade)
	{
		// A 2 s crate period at most; crates hold at most the highest creature the cat shop sells.
		return upgrade == 0 ? 8 : upgrade == 1 ? 20 : Mathf.Max(0, BaseProfile.instance.catsOpened - 4);
	}

	public long GetUpgradePrice(int upgrade)
	{
		// At upgrade 1's cap of 20 the price is 1000 × 3^20, about 3.5e12, which still fits in a
		// long.
		return BasePrices[upgrade] * (long)Math.Pow(3, GetLevel(upgrade));
	}

	private bool CanBuy(int upgrade)
	{
		return GetLevel(upgrade) < GetMaxLevel(upgrade) && BaseProfile.instance.coins >= GetUpgradePrice(upgrade);
	}

	public void Init()
	{
		// PriceTexts sets the count, so LevelTexts and Keys need at least as many entries.
		for (var i = 0; i < PriceTexts.Length; i++)
		{
			LevelTexts[i].text = string.Format(Localizator.s(Keys[i]), GetLevel(i));
			PriceTexts[i].text = GetLevel(i) < GetMaxLevel(i) ? GameController.FormatPrice(GetUpgradePrice(i)) : Localizator.s("max");
		}
	}

	public void CheckTimer()
	{
		Init();
		Game.AttentionUpgrade.SetActive(CheckIsUpgradeAvailable());
	}

	public bool CheckIsUpgradeAvailable()
	{
		for (var i = 0; i < PriceTexts.Length; i++)
		{
			if (CanBuy(i))
			{
				return true;
			}
		}
		return false;
	}

	public void Buy(int upgrade)
	{
		if (!CanBuy(upgrade))
		{
			return;
		}
		var profile = BaseProfile.instance;
		profile.coins -= GetUpgradePrice(upgrade);
		if (upgrade == 0)
		{
			profile.upd1lvl++;
			// Runs after the increment because the crate period is read from upd1lvl.
			Game.SetCrateAppearTime();
		}
		else if (upgrade == 1)
		{
			profile.upd3lvl++;
		}
		else
		{
			profile.upd4lvl++;
		}
		Game.shopBuy.Play();
		Game.SetScore();
		CheckTimer();
	}
}
