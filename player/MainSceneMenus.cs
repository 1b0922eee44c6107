using Dordevel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Builder = Build;

/// <summary>
/// The canvas side of the main scene, as the scene holds it: menu and world buttons, shops,
/// popups, offer, store, each button wired to its handler. Popups start inactive.
/// </summary>
public static class MainSceneMenus
{
	private static readonly Vector3 Center = new Vector3(540, 960, 0);

	public static void Build(GameController gc, Transform canvas)
	{
		var cc = canvas.gameObject.AddComponent<UICanvasController>();
		Builder.Set(gc, "canvasController", cc);

		// Menu buttons along the bottom, settings at the top right.
		var magneto = Builder.Button("MagnetoButton", canvas, new Vector3(970, 130, 0), gc.Magneto).gameObject;
		gc.MagnetoTimer = Builder.Hidden(Builder.Text("MagnetoTimer", magneto.transform, new Vector3(970, 60, 0), "∞").gameObject);
		gc.MagnetoClose = Builder.Hidden(Builder.Image("MagnetoClose", magneto.transform, new Vector3(1030, 190, 0)).gameObject);
		var wiki = Builder.Button("WikiButton", canvas, new Vector3(110, 130, 0), gc.ShowWiki).gameObject;
		var upgrades = Builder.Button("UpgradeButton", canvas, new Vector3(300, 130, 0), gc.OpenUpgradeShop).gameObject;
		gc.AttentionUpgrade = Builder.Hidden(Builder.Image("AttentionUpgrade", upgrades.transform, new Vector3(350, 190, 0)).gameObject);
		cc.CatShopButton = Builder.Button("CatShopButton", canvas, new Vector3(540, 150, 0), gc.OpenCatShop);
		Builder.Add<SkeletonGraphic>("CatShopButtonAnim", cc.CatShopButton.transform, new Vector3(540, 150, 0));
		gc.Attention = Builder.Hidden(Builder.Image("Attention", cc.CatShopButton.transform, new Vector3(600, 220, 0)).gameObject);
		cc.CrystalShopButton = Builder.Button("CrystalShopButton", canvas, new Vector3(780, 130, 0), gc.OpenCrystalShop);
		var settings = Builder.Button("SettingsButton", canvas, new Vector3(1000, 1830, 0), gc.ShowSettings).gameObject;
		cc.Buttons = new[] { magneto, wiki, upgrades, cc.CatShopButton.gameObject, cc.CrystalShopButton.gameObject, settings, gc.ProgressButton };

		// World buttons: children 0 "new" mark, 1 fill, 2 lock, 3 icon of a visited world.
		for (var i = 0; i < 5; i++)
		{
			var to = i;
			var name = "Level" + (i + 1);
			var position = new Vector3(80, 500 + i * 170, 0);
			var button = Builder.Button(name, canvas, position, () =>
			{
				gc.MoveToLevelButton(to);
				gc.TutorNewWorld();
			}).gameObject;
			button.AddComponent<Animator>();
			var levelButton = button.AddComponent<ButtonsController>();
			var mark = Builder.Image(name + "New", button.transform, position, Builder.Sprite("world" + (i + 1)));
			levelButton.FillImage = Builder.Image(name + "Fill", button.transform, position);
			levelButton.FillImage.fillAmount = 0f;
			levelButton.FillImage.gameObject.SetActive(i > 0);
			levelButton.LockIcon = Builder.Add<SkeletonGraphic>(name + "Lock", button.transform, position).gameObject;
			var icon = Builder.Image(name + "Icon", button.transform, position, Builder.Sprite("world" + (i + 1))).gameObject;
			mark.gameObject.SetActive(i > 0);
			icon.SetActive(i == 0);
			cc.LevelsButtons[i] = button;
			if (i > 0)
			{
				cc.LevelsButtonsImages[i - 1] = mark;
			}
		}
		cc.LevelButtonGlow = Builder.Image("LevelGlow", canvas, new Vector3(80, 500, 0)).transform;

		gc.MultiTimer = Builder.Button("MultiplierIcon", canvas, new Vector3(900, 1700, 0), gc.MultiTimerClick).gameObject.AddComponent<MultiplierTimer>();
		cc.MultiplierIcon = gc.MultiTimer.gameObject;
		gc.SaleButton = Builder.Hidden(Builder.Button("SaleButton", canvas, new Vector3(100, 1500, 0), gc.OnSpecialOfferClick).gameObject);
		gc.OfferTimer = gc.SaleButton.AddComponent<OfferTimer>();
		gc.MessageText = Builder.Hidden(Builder.Text("MessageText", canvas, new Vector3(540, 1200, 0)).gameObject).AddComponent<DissaperingText>();
		gc.StartCollectedPopup = Builder.Hidden(Builder.Text("StartCollectedPopup", canvas, new Vector3(540, 1100, 0)).gameObject);

		// Cat shop: one element per creature level.
		var catShop = Popup("CatShopPopup", canvas, "cat_shop").AddComponent<CatShopController>();
		catShop.Game = gc;
		cc.CatShopPopup = catShop;
		gc.closeCatShopButton = Builder.Button("CloseCatShop", catShop.transform, new Vector3(980, 1700, 0), gc.CloseCatShop).gameObject;
		gc.cat1crysButton = Builder.Button("CatShopCrystals", catShop.transform, new Vector3(540, 1600, 0), gc.OpenCrystalShop).gameObject;
		gc.catShopScrollRect = Builder.Add<ScrollRect>("CatShopScroll", catShop.transform, Center);
		catShop.Elements = new CatShopElement[gc.CatSprites.Length];
		for (var i = 0; i < catShop.Elements.Length; i++)
		{
			var index = i;
			var y = 1450 - i * 130;
			var element = Builder.Image("CatShopItem" + (i + 1), gc.catShopScrollRect.transform, new Vector3(200, y, 0)).gameObject.AddComponent<CatShopElement>();
			element.Icon = element.GetComponent<Image>();
			element.NameText = Builder.Text("CatShopName" + (i + 1), element.transform, new Vector3(420, y, 0));
			element.PriceText = Builder.Text("CatShopPrice" + (i + 1), element.transform, new Vector3(850, y, 0));
			Builder.Button("BuyCat" + (i + 1), element.transform, new Vector3(850, y, 0), () => catShop.Buy(index));
			catShop.Elements[i] = element;
		}

		// Upgrade shop: rows 1 to 3 raise upd1lvl, upd3lvl and upd4lvl.
		var upgradeShop = Popup("UpgradeShopPopup", canvas, "upgrade_shop").AddComponent<UpgradeShopController>();
		upgradeShop.Game = gc;
		cc.UpgradeShopPopup = upgradeShop;
		gc.closeUpgradeShopButton = Builder.Button("CloseUpgradeShop", upgradeShop.transform, new Vector3(980, 1700, 0), gc.CloseUpgradeShop).gameObject;
		var upgradeButtons = new GameObject[3];
		for (var i = 0; i < 3; i++)
		{
			var upgrade = i;
			var y = 1300 - i * 250;
			upgradeShop.LevelTexts[i] = Builder.Text("UpgradeLevel" + (i + 1), upgradeShop.transform, new Vector3(400, y, 0));
			upgradeShop.PriceTexts[i] = Builder.Text("UpgradePrice" + (i + 1), upgradeShop.transform, new Vector3(850, y, 0));
			upgradeButtons[i] = Builder.Button("BuyUpgrade" + (i + 1), upgradeShop.transform, new Vector3(850, y, 0), () => upgradeShop.Buy(upgrade)).gameObject;
		}
		gc.upgShop2Button = upgradeButtons[1];
		gc.upgShop3Button = upgradeButtons[2];
		gc.upgShop4Button = upgradeButtons[2];

		var crystalShop = Popup("CrystalShopPopup", canvas, "crystal_shop");
		cc.CrystalShopPopup = crystalShop;
		Builder.Button("SpecialOffer", crystalShop.transform, new Vector3(540, 1200, 0), gc.OnSpecialOfferClick);
		for (var i = 0; i < Purchaser.CrystalPacks.Length; i++)
		{
			var pack = Purchaser.CrystalPacks[i];
			var position = new Vector3(540, 950 - i * 250, 0);
			var buy = Builder.Button("BuyCrystals" + (i + 1), crystalShop.transform, position, () => gc.PurchaserObject.BuyConsumable(pack.Key));
			Builder.Text("CrystalsPack" + (i + 1), buy.transform, position, pack.Value.ToString());
		}
		Builder.Button("CloseCrystalShop", crystalShop.transform, new Vector3(980, 1700, 0), gc.CloseCrystalShop);

		gc.OfferPopup = Popup("OfferPopup", canvas, "special_offer");
		var offer = gc.OfferPopup.AddComponent<OfferScript>();
		offer.CatImage = Builder.Image("OfferCatImage", gc.OfferPopup.transform, Center);
		offer.CatName = Builder.Text("OfferCatName", gc.OfferPopup.transform, new Vector3(540, 700, 0));
		offer.SetOffer(gc.CatSprites[0], Localizator.s(gc.CatSprites[0].name.ToLower()));
		Builder.Button("BuyOffer", gc.OfferPopup.transform, new Vector3(540, 500, 0), gc.OnBuyOfferClick);
		Builder.Button("CloseOffer", gc.OfferPopup.transform, new Vector3(980, 1700, 0), () => gc.OfferPopup.SetActive(false));

		var wikiPopup = Popup("Wiki", canvas, "wiki");
		cc.Wiki = wikiPopup.AddComponent<WikiController>();
		cc.Wiki.Game = gc;
		cc.Wiki.Content = Builder.Go("WikiContent", wikiPopup.transform, new Vector3(540, 1450, 0)).transform;
		cc.Wiki.EntryPrefab = Builder.Image("WikiEntry", Builder.Prefabs(), Vector3.zero).gameObject;
		Builder.Text("WikiEntryName", cc.Wiki.EntryPrefab.transform, new Vector3(0, -100, 0));
		Builder.Button("CloseWiki", wikiPopup.transform, new Vector3(980, 1700, 0), () =>
		{
			gc.Blur.enabled = false;
			wikiPopup.SetActive(false);
		});

		cc.SettingsPopup = Popup("SettingsPopup", canvas, "settings");
		Builder.Button("CloseSettings", cc.SettingsPopup.transform, new Vector3(980, 1700, 0), () =>
		{
			gc.Blur.enabled = false;
			cc.SettingsPopup.SetActive(false);
		});

		gc.LocationPopup = Popup("LocationPopup", canvas, null);
		var location = gc.LocationPopup.AddComponent<PopupLocationController>();
		location.LocationSprites = new Sprite[5];
		for (var i = 0; i < 5; i++)
		{
			location.LocationSprites[i] = Builder.Sprite("location" + (i + 1));
		}
		location.LocationImage = Builder.Image("LocationImage", gc.LocationPopup.transform, Center);
		location.MessageText = Builder.Text("LocationText", gc.LocationPopup.transform, new Vector3(540, 700, 0));
		Builder.Button("CloseLocationPopup", gc.LocationPopup.transform, new Vector3(980, 1300, 0), gc.CLoseLocationPopup);

		gc.MultiCoinsPopup = Popup("MultiCoinsPopup", canvas, null);
		var multiCoinsPanel = Builder.Image("MultiCoinsPanel", gc.MultiCoinsPopup.transform, Center).transform;
		Builder.Text("MultiCoinsText", multiCoinsPanel, Center);
		Builder.Button("CloseMultiCoinsPopup", multiCoinsPanel, new Vector3(980, 1300, 0), gc.OnCloseMultiCoinsPopup);

		gc.StartPopup = Popup("StartPopup", canvas, null).AddComponent<StartPopupController>();
		Builder.Button("CloseStartPopup", gc.StartPopup.transform, new Vector3(980, 1300, 0), gc.CloseStartPopup);

		gc.Popup = MessagePopup("Popup", canvas);
		gc.MagnetoPopup = MessagePopup("MagnetoPopup", canvas);

		gc.PurchaserObject = Builder.Go("Purchaser", canvas).AddComponent<Purchaser>();
		gc.PurchaserObject.Game = gc;
	}

	// An inactive popup panel; a title when titleKey is given (child 0 otherwise is the caller's).
	private static GameObject Popup(string name, Transform canvas, string titleKey)
	{
		var popup = Builder.Hidden(Builder.Image(name, canvas, Center).gameObject);
		if (titleKey != null)
		{
			Builder.Text(name + "Title", popup.transform, new Vector3(540, 1700, 0), Localizator.s(titleKey));
		}
		return popup;
	}

	private static PopupController MessagePopup(string name, Transform canvas)
	{
		var popup = Popup(name, canvas, null).AddComponent<PopupController>();
		popup.MessageText = Builder.Text(name + "Text", popup.transform, new Vector3(540, 1100, 0));
		Builder.Button(name + "OK", popup.transform, new Vector3(540, 800, 0), popup.OnOkClick);
		Builder.Button(name + "Close", popup.transform, new Vector3(980, 1300, 0), popup.Close);
		return popup;
	}
}
