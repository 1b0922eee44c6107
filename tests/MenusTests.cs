/*
 * Clicks through the menus of the main scene with TestHost: the cat and upgrade shops charging
 * coins, the crystal shop and special offer paying only on approved purchases, the world buttons,
 * the region button and Localizator's fallback. Most tests start, quit and restart one prefs file
 * so the second run has every button. A popup counts as open when GameObject.Find can see it.
 */
using Dordevel;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenusTests
{
	// A second run of one profile: the tutorial is over, every menu button shows.
	private static void StartPastTutorial()
	{
		// TestHost.Start returns the prefs path it used, which the restart reuses.
		var prefs = TestHost.Start();
		TestHost.Run("quit");
		TestHost.Start(Scenes.Main, 1, prefs);
	}

	private static bool Active(string name)
	{
		// GameObject.Find skips inactive objects, so a closed popup reads as false just like a
		// missing one.
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void CatShopSellsForCoinsAndRefusesWithout()
	{
		StartPastTutorial();
		var profile = BaseProfile.instance;
		// With no coins the first buy must be refused.
		profile.coins = 0;
		TestHost.Run("click CatShopButton");
		var cats = GameObject.FindGameObjectsWithTag("cat").Length;
		// Read before buying because a purchase raises the price.
		var price = TestHost.Text("CatShopPrice1");

		TestHost.Run("click BuyCat1");
		Assert.Equal(cats, GameObject.FindGameObjectsWithTag("cat").Length);
		Assert.Equal(0, profile.GetCatPurchased(1));

		// A scene button that funds the profile, so the next buy can pass.
		TestHost.Run("click Add 100B Coins");
		var coins = profile.coins;
		TestHost.Run("click BuyCat1");
		Assert.Equal(cats + 1, GameObject.FindGameObjectsWithTag("cat").Length);
		// The price text is parsed as a plain number, so it must be below 1000 and print without a
		// suffix.
		Assert.Equal(coins - long.Parse(price), profile.coins);
		Assert.Equal(1, profile.GetCatPurchased(1));
		Assert.NotEqual(price, TestHost.Text("CatShopPrice1"));
		TestHost.Run("click CloseCatShop");
		Assert.False(Active("CatShopPopup"));
	}

	[Fact]
	public void UpgradeRaisesLevelAndPriceForCoinsAndIsRefusedWithout()
	{
		StartPastTutorial();
		var profile = BaseProfile.instance;
		profile.coins = 0;
		TestHost.Run("click UpgradeButton", "click BuyUpgrade1");
		Assert.Equal(0, profile.upd1lvl);
		// Refused without coins, the price stays at 500.
		Assert.Equal("500", TestHost.Text("UpgradePrice1"));

		TestHost.Run("click Add 100B Coins");
		var coins = profile.coins;
		TestHost.Run("click BuyUpgrade1");
		Assert.Equal(1, profile.upd1lvl);
		Assert.Equal(coins - 500, profile.coins);
		// One level lifts the price from 500 to 1500, shown with the K suffix.
		Assert.Equal("1.50K", TestHost.Text("UpgradePrice1"));
		TestHost.Run("click CloseUpgradeShop");
		Assert.False(Active("UpgradeShopPopup"));
	}

	[Fact]
	public void CrystalShopOpensFromMagnetoAndOnlyAnApprovedPurchaseGivesTheOfferOrCrystals()
	{
		StartPastTutorial();
		var profile = BaseProfile.instance;
		profile.crystalls = 0;
		Assert.True(Purchaser.IsShopAvailable);
		TestHost.Run("click MagnetoButton");
		// With no crystals the magneto button asks to buy some, and OK opens the crystal shop in
		// place of the popup.
		Assert.Equal(Localizator.s("not_enough_crystals_buy"), TestHost.Text("PopupText"));
		TestHost.Run("click PopupOK");
		Assert.False(Active("Popup"));
		Assert.True(Active("CrystalShopPopup"));
		// Purchases are not approved yet, so the buy grants nothing and the shop stays open.
		TestHost.Run("click BuyCrystals2");
		Assert.Equal(0, profile.crystalls);
		Assert.True(Active("CrystalShopPopup"));

		TestHost.Run("click SpecialOffer", "click BuyOffer");
		Assert.Equal(0, profile.OfferBuy);
		Assert.Equal(0, profile.crystalls);
		Assert.True(Active("OfferPopup"));

		// A global test switch; the finally block turns it off even when an assertion fails, so
		// later tests start with purchases refused.
		UnityPurchasing.ApprovePurchasesForTests(true);
		try
		{
			TestHost.Run("click BuyOffer");
			Assert.Equal(1, profile.OfferBuy);
			Assert.False(Active("OfferPopup"));
			Assert.False(Active("CrystalShopPopup"));

			// The approved offer closed both popups, so the shop is reopened before the second
			// buy.
			TestHost.Run("click CrystalShopButton", "click BuyCrystals2");
		}
		finally
		{
			UnityPurchasing.ApprovePurchasesForTests(false);
		}
		// Checked after the switch is off: the approved click raised crystals from 0 to 50 and
		// closed the shop.
		Assert.Equal(50, profile.crystalls);
		Assert.Equal("50", TestHost.Text("crystallAmount"));
		Assert.False(Active("CrystalShopPopup"));
	}

	[Fact]
	public void LevelsButtonsShowOpenedWorldsAndTheNextOneLocked()
	{
		TestHost.Start();
		// Set after the scene starts and applied by calling ShowLevelsButtons directly, with no
		// restart.
		BaseProfile.instance.catsOpened = 7;
		Assert.Equal(5, Object.FindObjectOfType<UICanvasController>().ShowLevelsButtons());
		Assert.False(GameObject.Find("Level2").GetComponent<ButtonsController>().LockState);
		Assert.True(GameObject.Find("Level3").GetComponent<ButtonsController>().LockState);
		Assert.False(Active("Level4"));
	}

	[Fact]
	public void RegionButtonOpensWorldTwoAndTheWorldButtonsEndItsTutorial()
	{
		StartPastTutorial();
		var game = Object.FindObjectOfType<GameController>();
		var catShop = GameObject.Find("CatShopButton").GetComponent<Button>();
		TestHost.Run("click Spawn cat 6", "wait 2", "click NewCatRegion", "wait 2");
		// CurrLayer is zero-based, so layer 1 is world two; the cat shop stays off during the
		// region tutorial.
		Assert.Equal(1, game.CurrLayer);
		Assert.False(catShop.enabled);

		TestHost.Run("click Level1", "wait 2");
		Assert.Equal(0, game.CurrLayer);
		// Going back to world one does not end that tutorial; only the Level2 button does,
		// re-enabling the cat shop and hiding the Finger pointer.
		Assert.False(catShop.enabled);
		TestHost.Run("click Level2", "wait 2");
		Assert.True(catShop.enabled);
		Assert.False(Active("Finger"));
	}

	[Fact]
	public void UnknownLocalizatorKeyReturnsTheKey()
	{
		Assert.Equal("{0} C/S", Localizator.s("c_s"));
		// A missing key comes back unchanged, not as null or empty.
		Assert.Equal("no_such_key", Localizator.s("no_such_key"));
	}
}
