using Dordevel;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Builder = Build;

/// <summary>
/// The main scene as the scene file holds it: camera, GameController with its field objects
/// (world, top bar, progress, popups of the field, tutorial, prefabs), then the menus' canvas side.
/// </summary>
public static class MainScene
{
	public const int Levels = 25;

	public static void Build()
	{
		DordevelLocator.getPlugin();

		var camera = Builder.Add<Camera>("Main Camera", null, new Vector3(0, 0, -10));
		camera.tag = "MainCamera";
		camera.orthographicSize = 5f;

		var gc = Builder.Add<GameController>("GameController");
		gc.MainCamera = camera;
		gc.Blur = camera.gameObject.AddComponent<BlurOptimized>();
		gc.Blur.enabled = false;
		var audio = new AudioSource[7];
		for (var i = 0; i < audio.Length; i++)
		{
			audio[i] = gc.gameObject.AddComponent<AudioSource>();
		}
		gc.boxBreaking = audio[0];
		gc.buttonClick = audio[1];
		gc.catPickUp = audio[2];
		gc.newCat = audio[3];
		gc.shopBuy = audio[4];
		gc.catBreeding = audio[5];
		gc.magnetoSound = audio[6];

		gc.CatSprites = new Sprite[Levels];
		for (var i = 0; i < Levels; i++)
		{
			gc.CatSprites[i] = Builder.Sprite("cat" + (i + 1));
		}
		gc.Backgrounds = new Sprite[5];
		for (var i = 0; i < 5; i++)
		{
			gc.Backgrounds[i] = Builder.Sprite("background" + (i + 1));
		}

		// The world: creatures, crates and coins live under Objects, in world units.
		gc.ParentToObjects = Builder.Go("Objects").transform;
		gc.BonusCrystall = Sprite<BonusCrystallController>("BonusCrystall", null, "crystal");
		gc.BonusCrystall.gameObject.SetActive(false);
		BuildPrefabs(gc);

		// The canvas (screen space overlay), in screen pixels.
		var canvas = Builder.Add<Canvas>("Canvas").transform;
		gc.BackGround = Builder.Image("Background", canvas, new Vector3(540, 960, 0), gc.Backgrounds[0]).gameObject;
		// The first MoveToLevel takes its sprite from BackgroundNew.
		gc.BackGroundNew = Builder.Hidden(Builder.Image("BackgroundNew", canvas, new Vector3(540, 960, 0), gc.Backgrounds[0]).gameObject);
		var area = Builder.Go("GameAreaBounds", canvas, new Vector3(540, 860, 0)).AddComponent<RectTransform>();
		area.sizeDelta = new Vector2(1000, 1200);
		gc.GameAreaBounds = area;

		Builder.Image("coinIcon", canvas, new Vector3(80, 1840, 0), Builder.Sprite("coin"));
		Builder.Text("fishAmount", canvas, new Vector3(240, 1840, 0));
		Builder.Image("crystallicon", canvas, new Vector3(480, 1840, 0), Builder.Sprite("crystal"));
		Builder.Text("crystallAmount", canvas, new Vector3(600, 1840, 0));
		gc.cps = Builder.Text("cps", canvas, new Vector3(240, 1770, 0));
		var universe = Builder.Image("UniverseLevel", canvas, new Vector3(540, 1700, 0));
		gc.UniverseLevelLabel = Builder.Text("UniverseLevelLabel", universe.transform, new Vector3(540, 1700, 0));

		gc.crateUI = Builder.Image("CrateUI", canvas, new Vector3(540, 1600, 0), Builder.Sprite("crate")).gameObject;
		gc.FilledCrate = Builder.Image("FilledCrate", gc.crateUI.transform, new Vector3(540, 1600, 0));
		gc.full = Builder.Hidden(Builder.Text("full", gc.crateUI.transform, new Vector3(540, 1540, 0), "FULL").gameObject);

		var progress = Builder.Button("ProgressButton", canvas, new Vector3(900, 1600, 0), gc.ProgressTap);
		gc.ProgressButton = progress.gameObject;
		progress.gameObject.AddComponent<ProgressAnim>().GameController = gc;
		gc.ProgressImage = Builder.Image("ProgressImage", progress.transform, new Vector3(900, 1600, 0));
		gc.ProgressAnim = Builder.Image("ProgressAnim", progress.transform, new Vector3(900, 1600, 0));
		gc.ProgressText = Builder.Text("ProgressText", progress.transform, new Vector3(900, 1540, 0), "0%");
		gc.ProgressImage.fillAmount = gc.ProgressAnim.fillAmount = 0f;

		// Planet popup: child 0 panel, its child 1 the bar, whose child 1 is the fill.
		gc.PlanetPopup = Builder.Hidden(Builder.Image("PlanetPopup", canvas, new Vector3(540, 960, 0)).gameObject);
		var planet = Builder.Image("PlanetPanel", gc.PlanetPopup.transform, new Vector3(540, 960, 0)).transform;
		Builder.Image("Planet", planet, new Vector3(540, 1100, 0), Builder.Sprite("planet"));
		var bar = Builder.Image("PlanetBar", planet, new Vector3(540, 800, 0)).transform;
		Builder.Image("PlanetBarBack", bar, new Vector3(540, 800, 0));
		Builder.Image("PlanetBarFill", bar, new Vector3(540, 800, 0)).fillAmount = 0f;
		Builder.Button("ProgressClose", planet, new Vector3(980, 1300, 0), gc.ProgressClose);

		// Unlock popup: child 0 panel with 1 the creature image and 3 its name.
		gc.NewCatPopup = Builder.Hidden(Builder.Image("NewCatPopup", canvas, new Vector3(540, 960, 0)).gameObject);
		var panel = Builder.Image("NewCatPanel", gc.NewCatPopup.transform, new Vector3(540, 1076, 0)).transform;
		Builder.Text("NewCatTitle", panel, new Vector3(540, 1400, 0), "New creature!");
		Builder.Image("NewCatImage", panel, new Vector3(540, 1100, 0));
		gc.InfoText = Builder.Text("InfoText", panel, new Vector3(540, 800, 0));
		Builder.Text("NewCatName", panel, new Vector3(540, 950, 0));
		Builder.Button("CloseUnlockedPopup", panel, new Vector3(540, 600, 0), gc.CloseUnlockedPopup);
		// The new world's button: to the world of the creature just unlocked, and its tutorial.
		gc.NewCatPopupRegionButton = Builder.Hidden(Builder.Button("NewCatRegion", panel, new Vector3(540, 700, 0), () =>
		{
			gc.CloseUnlockedPopup();
			gc.MoveToLevel(BaseProfile.instance.catsOpened / 6);
			gc.TutorNewWorld(true);
		}).gameObject);
		Builder.Image("NewCatRegionImage", gc.NewCatPopupRegionButton.transform, new Vector3(540, 700, 0));

		gc.RespawnButton = Builder.Button("RespawnButton", canvas, new Vector3(900, 1450, 0), gc.RespawnUniverse);
		Builder.Button("ComicsButton", canvas, new Vector3(100, 1700, 0), gc.OnButtonComicsClick);
		gc.Hole = Builder.Hidden(Builder.Add<SkeletonGraphic>("Hole", canvas, new Vector3(540, 1128, 0)).gameObject);
		gc.Black = Builder.Image("Black", canvas, new Vector3(540, 960, 0)).gameObject;
		gc.Black.GetComponent<Image>().color = Color.black;

		// The tutorial's finger on its own canvas.
		var tutorial = Builder.Add<TutorialController>("Tutorial");
		tutorial.gameObject.AddComponent<Canvas>();
		tutorial.Finger = Builder.Image("Finger", tutorial.transform, new Vector3(540, 960, 0), Builder.Sprite("finger")).transform;
		tutorial.Finger.gameObject.SetActive(false);
		gc.Tutorial = tutorial;
		gc.Tutor = tutorial.Finger.gameObject;

		MainSceneMenus.Build(gc, canvas);
	}

	private static void BuildPrefabs(GameController gc)
	{
		var prefabs = Builder.Prefabs();
		var cat = Sprite<Cat>("Cat", prefabs, null);
		cat.tag = "cat";
		cat.gameObject.AddComponent<CircleCollider2D>();
		cat.Body = cat.GetComponent<SpriteRenderer>();
		cat.Mark = Sprite<SpriteRenderer>("UpgradeMark", cat.transform, null);
		cat.UpgradeSprite = Builder.Sprite("upgrade");
		gc.CatPrefab = cat.gameObject;

		var crate = Sprite<Crate>("Crate", prefabs, "crate");
		crate.tag = "crate";
		crate.gameObject.AddComponent<CircleCollider2D>();
		gc.SpineCrate = gc.CratePrefab = crate.gameObject;

		gc.Fish = Sprite<Fish>("Fish", prefabs, "coin").gameObject;
		gc.poof = Builder.Add<SkeletonAnimation>("Poof", prefabs).gameObject;
		gc.BubbleCat = Sprite<BubbleCatController>("BubbleCat", prefabs, null);
		gc.Spark = Builder.Go("Spark", prefabs);
		for (var i = 0; i < 3; i++)
		{
			Sprite<Spark>("Spark" + (i + 1), gc.Spark.transform, "spark").transform.localPosition = new Vector3(i * 0.2f - 0.2f, 0, 0);
		}
	}

	// A world object with a SpriteRenderer (showing the named placeholder) and the component T.
	private static T Sprite<T>(string name, Transform parent, string sprite) where T : Component
	{
		var renderer = Builder.Add<SpriteRenderer>(name, parent);
		renderer.sprite = sprite == null ? null : Builder.Sprite(sprite);
		return renderer as T ?? renderer.gameObject.AddComponent<T>();
	}
}
