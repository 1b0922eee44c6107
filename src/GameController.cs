/*
 * Runs the main scene of a cat-merging idle game: it spawns crates, opens them into cats, merges
 * two same-level cats into one of the next level, tallies coins per second and credits coins
 * earned while the app was away. Cat levels come in groups of six called layers (level / 6), and
 * only the current layer's cats and crates take clicks and show in the game sorting layer. Start
 * restores saved cats and crates, or runs the first-launch tutorial, and then enters layer 0.
 * Update counts down and spawns crates, opens a clicked crate, and recomputes the coin rate and
 * draw order each frame. Persistent values live on BaseProfile.instance, which many methods here
 * read and write, and UI lookups go through canvasController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Dordevel;
using DG.Tweening;
using Random = UnityEngine.Random;
using UnityStandardAssets.ImageEffects;

public class GameController : MonoBehaviour
{
	[SerializeField] private UICanvasController canvasController;
	public BlurOptimized Blur;
	public Text ProgressText;
	public GameObject Spark;
	public Image ProgressImage;
	public Image ProgressAnim;
	public GameObject ProgressButton;
	public GameObject MagnetoClose;
	public GameObject PlanetPopup;
	public Camera MainCamera;
	public OfferTimer OfferTimer;
	public GameObject Black;
	public GameObject MagnetoTimer;
	public GameObject NewCatPopupRegionButton;
	public GameObject Hole;
	public GameObject OfferPopup;
	public GameObject SaleButton;
	public GameObject LocationPopup;
	public GameObject MultiCoinsPopup;
	public GameObject StartCollectedPopup;
	public DissaperingText MessageText;
	public Text InfoText;
	public Purchaser PurchaserObject;
	public PopupController Popup;
	public PopupController MagnetoPopup;
	public StartPopupController StartPopup;
	public Transform ParentToObjects;
	/// <summary>
	/// Sum of each cat's GetCoinsGenerating() / 2, recomputed in every Update that does not return
	/// early, then copied into BaseProfile.instance.cps for offline earnings.
	/// </summary>
	public int cpsValue;
	public Text cps;
	public GameObject full;
	/// <summary>
	/// Index of the layer now shown (levels CurrLayer * 6 to CurrLayer * 6 + 5). Start sets it to
	/// -1 before the first MoveToLevel so that call counts as a layer change.
	/// </summary>
	public int CurrLayer;
	public GameObject closeCatShopButton;
	public GameObject closeUpgradeShopButton;
	public GameObject cat1crysButton;
	public ScrollRect catShopScrollRect;
	public GameObject upgShop2Button;
	public GameObject upgShop3Button;
	public GameObject upgShop4Button;
	public Text UniverseLevelLabel;
	public GameObject Tutor;
	/// <summary>
	/// Epoch for GetCurrentTime. Saved timestamps are whole seconds counted from this date.
	/// </summary>
	public static readonly DateTime BaseDateTime = new DateTime(2000, 1, 1);
	public BonusCrystallController BonusCrystall;
	public Sequence seq3;
	public Sequence seq;
	public Sequence seq2;
	public GameObject fingertap;
	public GameObject droppedCat;
	/// <summary>
	/// Set by the first CalculateOffMoney call. Until then the focus and pause handlers neither
	/// credit offline coins nor save timestamps.
	/// </summary>
	private bool _isRewardCollected;
	public GameObject[] SkeletonOpenButtons;
	/// <summary>
	/// Number of counted actions that triggers the next interstitial. GenerateInterStitialCounter
	/// draws it from 5 to 10.
	/// </summary>
	private int _interStitialCounter;
	/// <summary>
	/// Counted actions so far: shop opens, layer moves and unlock popups above level 3.
	/// CheckForIntertitial compares it with _interStitialCounter.
	/// </summary>
	private int _currentInterstitialCounter;
	public GameObject crateUI;
	public Canvas TutorCanvas;
	public TutorialController Tutorial;
	public bool isTutor;
	public AudioSource boxBreaking;
	public AudioSource buttonClick;
	public AudioSource catPickUp;
	public AudioSource newCat;
	public AudioSource shopBuy;
	public AudioSource catBreeding;
	public AudioSource magnetoSound;
	public MultiplierTimer MultiTimer;
	public GameObject poof;
	public GameObject Attention;
	public GameObject AttentionUpgrade;
	public Button RespawnButton;
	public GameObject BackGround;
	public GameObject BackGroundNew;
	public Sprite[] Backgrounds;
	public GameObject defaultCanvas;
	public GameObject leftCloud;
	public GameObject rightCloud;
	public GameObject SpineCrate;
	private Sequence _newCatSequence;
	public GameObject NewCatPopup;
	public static GameObject[] FishSprites = new GameObject[30];
	private static GameObject _topFish;
	private static GameObject _topCrystall;
	public Image FilledCrate;
	public GameObject Fish;
	public Sprite[] CatSprites;
	public GameObject CratePrefab;
	public GameObject CatPrefab;
	/// <summary>
	/// Seconds left until Update spawns the next crate. It is also the fill of FilledCrate as a
	/// share of _crateTimeFull.
	/// </summary>
	private float _crateAppearTime;
	/// <summary>
	/// Full crate interval in seconds, 10 - upd1lvl. RecoverCatsAndCrates also divides elapsed
	/// offline time by it.
	/// </summary>
	private float _crateTimeFull;
	/// <summary>
	/// Crates start at 1.5 times the camera's orthographic half-height, above the visible area, and
	/// fall to their drop point.
	/// </summary>
	private float _yCrateSpawnPoint;
	private float _xCrateSpawnPoint;
	private int _offerCatLevel;
	/// <summary>
	/// Limit on cats plus crates in one layer, checked by CanCreateCatForLayer before any crate is
	/// spawned.
	/// </summary>
	public const int maxObjNum = 16;
	/// <summary>
	/// Live cats on every layer, including hidden ones. Merges, the magnet and resets remove
	/// entries here along with destroying the objects.
	/// </summary>
	private readonly List<Cat> _cats = new List<Cat>();
	private readonly List<Crate> _crates = new List<Crate>();
	private static Text _crystallText;
	private static Text _scoreText;
	private static long _score;
	private static int _crystall;
	private int countLevels;
	public bool isMultiplierScore;
	/// <summary>
	/// True while an animated layer change is running. Update, MoveToLevel and
	/// CheckDroppedCatPosition return early while it is set.
	/// </summary>
	private bool _isTransitionInProcess;

	private GOStack<Fish> _fishStack;
	private GOStack<Transform> _coinsStack;
	private GOStack<BubbleCatController> _bubbleCatStack;

	private static Vector3 _topFishStartScale;

	public BubbleCatController BubbleCat;
	/// <summary>
	/// World-space rectangle that cats and crates are placed in. CalculateGameArea replaces this
	/// placeholder in Start, so spawns that read it must come after that call.
	/// </summary>
	public static Rect GameArea = new Rect(0, 0, 2, 2);
	public RectTransform GameAreaBounds;
	private Coroutine _colorCoroutine;
	private Coroutine _catButtonAnim;
	/// <summary>
	/// Cats still needed to open the next location. Passed to the location popup when a locked
	/// layer button is tapped.
	/// </summary>
	private int _catsToNewLocation;
	/// <summary>
	/// Set when a new top cat opens a fresh layer (levels 6, 12, 18, 24) seen from another layer.
	/// CloseUnlockedPopup reads it to play the fly-to-button effect.
	/// </summary>
	private bool _unlocklevel;
	private int _unlockLayer;
	/// <summary>
	/// Marks the second tutorial, which points the player to the layer 1 button and back again.
	/// </summary>
	private bool isTutor2;
	/// <summary>
	/// Blocks CatMove while MergeCats runs, so a second drop cannot start another merge.
	/// </summary>
	private bool isCatsMerging;

	/// <summary>
	/// Only the first session records the app version. It is parsed as a float: "1.5" gives 1.5,
	/// and "1.2.3" fails to parse and stores 0.
	/// </summary>
	private void Awake()
	{
		Debug.Log("Session: " + BaseProfile.instance.sessionsCount);

		if (BaseProfile.instance.sessionsCount <= 1)
		{
			var parsed = 0f;
			float.TryParse(Application.version.Trim(), out parsed);
			BaseProfile.instance.playerAppStartVersion = parsed;
			Debug.Log("Player version: " + BaseProfile.instance.playerAppStartVersion);
		}
	}

	/// <summary>
	/// Order matters here. The game area must exist before any cat or crate is placed. The pools
	/// must exist before cats are restored, since SpawnCat hands _fishStack to each cat. The score
	/// texts are found by name after restoring, so cats spawned earlier never touch them.
	/// </summary>
	private void Start()
	{
		_unlocklevel = false;
		_catsToNewLocation = 0;

		canvasController.Wiki.ButtonsInit = false;
		canvasController.Wiki.Init();

		Amplitude.Instance.logEvent("SessionCount", new Dictionary<string, object> { { "Value", BaseProfile.instance.sessionsCount } });
		// The analytics event above logs the count before this increment, so the first session
		// reports the stored starting value.
		BaseProfile.instance.sessionsCount++;
		BaseProfile.instance.CheckProgress();

		CalculateGameArea();

		cps.text = cpsValue + "C/S";
		GenerateInterStitialCounter();
		// Reads Camera.main, not MainCamera, so the main-tagged camera sets the crate spawn
		// height.
		_yCrateSpawnPoint = Camera.main.orthographicSize;
		_yCrateSpawnPoint *= 1.5f;

		_catsToNewLocation = canvasController.ShowLevelsButtons();

		PurchaserObject.Init();

		// Pools used by cats and merges: 20 fish parented under ParentToObjects and 5 bubble cats
		// under this object.
		_fishStack = new GOStack<Fish>();
		_fishStack.Init(Fish, ParentToObjects, 20);

		_bubbleCatStack = new GOStack<BubbleCatController>();
		_bubbleCatStack.Init(BubbleCat.gameObject, transform, 5);
		_bubbleCatStack.Reset();
		ShowUniverseLevel();

		SetCrateAppearTime();
		// A returning player gets capped offline coins and the saved cats and crates. On first
		// launch the tutorial coroutine seeds the first cat and crate, and firstLaunch is cleared
		// so this path runs once.
		if (BaseProfile.instance.firstLaunch != 1)
		{
			CalculateOffMoney();
			RecoverCatsAndCrates();
		}
		else
		{
			isTutor = true;
			StartCoroutine(StartTutorStep1());
			BaseProfile.instance.firstLaunch = 0;
		}

		Black.SetActive(false);

		_scoreText = GameObject.Find("fishAmount").GetComponent<Text>();
		_crystallText = GameObject.Find("crystallAmount").GetComponent<Text>();
		SetScore();
		_topFish = GameObject.Find("coinIcon");
		_topFishStartScale = _topFish.transform.localScale;
		_topCrystall = GameObject.Find("crystallicon");

		// Setting -1 makes MoveToLevel(0, false) treat layer 0 as a change. It places the level
		// button glow without sliding it from a previous button, and calls ShowLayer through
		// SetLayerImages.
		CurrLayer = -1;
		MoveToLevel(0, false);

		canvasController.MultiplierIcon.gameObject.SetActive(false);
		canvasController.UpgradeShopPopup.CheckTimer();

		canvasController.SetButtonVisible(UIButtons.Magneto, true);
		// The special offer state is restored only once maxLevelCat has reached 500. The offer
		// shows the cat sprite saved at offerLevelCat, and the sale button or magnet timer appears
		// depending on whether the offer is active or bought.
		if (BaseProfile.instance.maxLevelCat >= 500)
		{
			_offerCatLevel = BaseProfile.instance.offerLevelCat;
			OfferPopup.GetComponent<OfferScript>().SetOffer(CatSprites[_offerCatLevel], Dordevel.Localizator.s(CatSprites[_offerCatLevel].name.ToLower()));
			if (BaseProfile.instance.OfferActive == 1)
			{
				SaleButton.SetActive(true);
			}
			else if (BaseProfile.instance.OfferBuy == 1)
			{
				MagnetoTimer.SetActive(true);
			}
		}
		// Registers test-suite buttons that add 100 billion coins, add 1000 crystals, or spawn
		// cats of levels 6, 12, 18 and 25 at the origin. SpawnCat clamps 25 down to the top sprite
		// index.
		DordevelTestSuite.Instance.AddButton("Add 100B Coins", () =>
		{
			BaseProfile.instance.coins += 100000000000;
		});
		DordevelTestSuite.Instance.AddButton("Add 1000 Crystals", () =>
		{
			BaseProfile.instance.crystalls += 1000;
		});
		DordevelTestSuite.Instance.AddButton("Spawn cat 6", () =>
		{
			GameController gameController = FindObjectOfType<GameController>();
			gameController.SpawnCat(Vector3.zero, 6, false);
		});
		DordevelTestSuite.Instance.AddButton("Spawn cat 12", () =>
		{
			GameController gameController = FindObjectOfType<GameController>();
			gameController.SpawnCat(Vector3.zero, 12, false);
		});

		DordevelTestSuite.Instance.AddButton("Spawn cat 18", () =>
		{
			GameController gameController = FindObjectOfType<GameController>();
			gameController.SpawnCat(Vector3.zero, 18, false);
		});
		DordevelTestSuite.Instance.AddButton("Spawn MAX cat", () =>
		{
			GameController gameController = FindObjectOfType<GameController>();
			gameController.SpawnCat(Vector3.zero, 25, false);
		});
		// Keeps a reference to the looping shop-button animation coroutine, which restarts every
		// 12 seconds.
		_catButtonAnim = StartCoroutine(CatButton());
	}

	/// <summary>
	/// GetWorldCorners returns the corners of GameAreaBounds in the order bottom-left, top-left,
	/// top-right, bottom-right. Index 0 and index 2 therefore give the bottom-left and top-right
	/// corners. These are taken as screen pixels and turned into world points, and the Rect spans
	/// them.
	/// </summary>
	private void CalculateGameArea()
	{
		var corners = new Vector3[4];
		GameAreaBounds.GetWorldCorners(corners);

		var bottomLeftCorner = MainCamera.ScreenToWorldPoint(corners[0]);
		var topRightCorner = MainCamera.ScreenToWorldPoint(corners[2]);
		GameArea = new Rect(bottomLeftCorner, topRightCorner - bottomLeftCorner);
	}

	/// <summary>
	/// The universe level label and its parent panel show only after at least one RespawnUniverse,
	/// when UniverseLevel is above 0.
	/// </summary>
	private void ShowUniverseLevel()
	{
		var universeLevel = BaseProfile.instance.UniverseLevel;
		if (universeLevel > 0)
		{
			UniverseLevelLabel.transform.parent.gameObject.SetActive(true);
			UniverseLevelLabel.text = string.Format(Localizator.s("universe_level"), universeLevel);
		}
		else
		{
			UniverseLevelLabel.transform.parent.gameObject.SetActive(false);
		}
	}

	public void MultiTimerClick()
	{
		Blur.enabled = true;
		MultiCoinsPopup.SetActive(true);
		MultiCoinsPopup.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Localizator.s("multitimer") + " " + (MultiTimer.CurrentTime);
	}

	/// <summary>
	/// Init runs first so the shop's prices match the current upgrade levels before availability is
	/// checked.
	/// </summary>
	private bool CheckIsUpgradeAvailable()
	{
		canvasController.UpgradeShopPopup.Init();
		return canvasController.UpgradeShopPopup.CheckIsUpgradeAvailable();
	}

	private void GenerateInterStitialCounter()
	{
		_currentInterstitialCounter = 0;
		// Random.Range with ints excludes the upper bound, so the target is 5 to 10 actions.
		_interStitialCounter = Random.Range(5, 11);
	}

	/// <summary>
	/// Seeds the first-launch tutorial. It places a level-0 cat in the upper right quarter, then
	/// waits one frame before hiding the crate UI and every main button. It then drops a crate at
	/// the upd4lvl level and moves the pointer to the crate's landing point.
	/// </summary>
	private IEnumerator StartTutorStep1()
	{
		SpawnCat(new Vector3(GameArea.center.x + GameArea.width / 4,
						GameArea.yMax - GameArea.height * 0.25f), 0, false);
		yield return null;
		crateUI.SetActive(false);

		canvasController.SetButtonVisible(UIButtons.Wiki, false);
		canvasController.SetButtonVisible(UIButtons.Upgrades, false);
		canvasController.SetButtonVisible(UIButtons.CatShop, false);
		canvasController.SetButtonVisible(UIButtons.CrystalShop, false);
		canvasController.SetButtonVisible(UIButtons.Settings, false);
		canvasController.SetButtonVisible(UIButtons.Magneto, false);
		canvasController.SetButtonVisible(UIButtons.Progress, false);

		// The tutorial crate starts over the left half of the area, away from the seeded cat on
		// the right.
		_xCrateSpawnPoint = Random.Range(GameArea.xMin, GameArea.xMin + GameArea.width / 2);

		var crateGO = Instantiate(SpineCrate, new Vector3(_xCrateSpawnPoint, _yCrateSpawnPoint, -100),
			Quaternion.identity);
		crateGO.transform.SetParent(ParentToObjects);
		var crate = crateGO.GetComponent<Crate>();

		// Lands somewhere between 10% and 40% of the area height from the bottom. This crate is
		// not added to _crates, so it does not count toward the layer limit.
		var yDrop = Random.Range(GameArea.yMin + GameArea.height * 0.1f, GameArea.yMin + GameArea.height * 0.4f);

		crate.SetStartState(BaseProfile.instance.upd4lvl,
			GetLayerByLevel(BaseProfile.instance.upd4lvl), true, false, yDrop);

		// The crate cannot be clicked until the pointer finishes moving and blinks on it. This
		// stops the player from opening it before the hint is shown.
		crate.GetCollider().enabled = false;

		Tutorial.StopCycleMove();
		Tutorial.SetPosition(crateGO.transform.position, true);
		Tutorial.Move(new Vector3(crateGO.transform.position.x, crate.DropPoint, 0f), () =>
		{
			Tutorial.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
			Tutorial.Blink();
			crate.GetCollider().enabled = true;
		}, true);
	}

	/// <summary>
	/// Called from Update after the tutorial crate is opened. It expects at least two objects
	/// tagged "cat", the seeded one and the one just released, and loops the pointer from the
	/// second to the first to show a drag-to-merge.
	/// </summary>
	public void TutorStep2()
	{
		Tutorial.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
		var cats = GameObject.FindGameObjectsWithTag("cat");
		Tutorial.CycleMove(cats[1].transform.position, cats[0].transform.position, true);
	}

	/// <summary>
	/// Reached from MergeCats after the first merge while isTutor is set. It restores every button
	/// the tutorial hid, shows the crate UI and turns off the tutorial flag, which lets Update
	/// start spawning crates.
	/// </summary>
	public void FinishTutor()
	{
		Tutorial.Hide();
		Tutorial.StopMove();

		canvasController.SetButtonEnabled(UIButtons.Upgrades, true);
		canvasController.SetButtonEnabled(UIButtons.CatShop, true);

		canvasController.SetButtonVisible(UIButtons.CatShop, true);
		canvasController.SetButtonVisible(UIButtons.Upgrades, true);
		canvasController.SetButtonVisible(UIButtons.CrystalShop, true);
		canvasController.SetButtonVisible(UIButtons.Wiki, true);
		canvasController.SetButtonVisible(UIButtons.Settings, true);
		canvasController.SetButtonVisible(UIButtons.Magneto, true);
		canvasController.SetButtonVisible(UIButtons.Progress, true);
		crateUI.SetActive(true);

		isTutor = false;

		Amplitude.Instance.logEvent("ShortTutorialComplete");
	}

	/// <summary>
	/// Drives the second tutorial from the current layer. When a spawn on layer 1 calls it, it
	/// disables the other buttons and points at the layer 0 button. Back on layer 0 it points at
	/// the layer 1 button. Reaching layer 1 again without fromSpawn turns the buttons back on and
	/// hides the pointer.
	/// </summary>
	public void TutorNewWorld(bool fromSpawn = false)
	{
		if (CurrLayer == 1)
		{
			Tutorial.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
			if (fromSpawn)
			{
				_catsToNewLocation = canvasController.ShowLevelsButtons();
				isTutor2 = true;
				canvasController.SetButtonEnabled(UIButtons.Progress, false);
				canvasController.SetButtonEnabled(UIButtons.Upgrades, false);
				canvasController.SetButtonEnabled(UIButtons.CatShop, false);
				canvasController.SetButtonEnabled(UIButtons.CrystalShop, false);
				canvasController.SetButtonEnabled(UIButtons.Wiki, false);
				canvasController.SetButtonEnabled(UIButtons.Settings, false);
				canvasController.SetButtonEnabled(UIButtons.Magneto, false);
				Tutorial.SetPosition(canvasController.LevelsButtons[0].transform.position + new Vector3(-400, -100, 0), false);
				Tutorial.Move(canvasController.LevelsButtons[0].transform.position, () =>
				{
					Tutorial.Blink();
				});
			}
			else if (isTutor2)
			{
				canvasController.SetButtonEnabled(UIButtons.Progress, true);
				canvasController.SetButtonEnabled(UIButtons.Upgrades, true);
				canvasController.SetButtonEnabled(UIButtons.CatShop, true);
				canvasController.SetButtonEnabled(UIButtons.CrystalShop, true);
				canvasController.SetButtonEnabled(UIButtons.Wiki, true);
				canvasController.SetButtonEnabled(UIButtons.Settings, true);
				canvasController.SetButtonEnabled(UIButtons.Magneto, true);
				Tutorial.Hide();
				isTutor2 = false;
			}
		}
		else if (isTutor2 && CurrLayer == 0)
		{
			_catsToNewLocation = canvasController.ShowLevelsButtons();
			canvasController.SetButtonEnabled(UIButtons.Progress, false);
			canvasController.SetButtonEnabled(UIButtons.Upgrades, false);
			canvasController.SetButtonEnabled(UIButtons.CatShop, false);
			canvasController.SetButtonEnabled(UIButtons.CrystalShop, false);
			canvasController.SetButtonEnabled(UIButtons.Wiki, false);
			canvasController.SetButtonEnabled(UIButtons.Settings, false);
			canvasController.SetButtonEnabled(UIButtons.Magneto, false);
			Tutorial.Move(canvasController.LevelsButtons[1].transform.position, () =>
			{
				Tutorial.Blink();
			});
		}
	}

	/// <summary>
	/// The profile stores counts per level with 1-based keys, hence i + 1. Cats are restored before
	/// crates, and both before offline crates, because CanCreateCatForLayer counts the restored
	/// objects when it caps the backlog.
	/// </summary>
	private void RecoverCatsAndCrates()
	{
		for (var i = 0; i < CatSprites.Length; i++)
		{
			RessurectCatAtLevel(i, BaseProfile.instance.GetCatAtGame(i + 1));
		}

		for (var i = 0; i < CatSprites.Length; i++)
		{
			RessurectCrateAtLevel(i, BaseProfile.instance.GetCrateAtGame(i + 1));
		}

		var lastCrateGeneratedTimestamp = BaseProfile.instance.lastCrateGeneratedTimestamp;
		var currentTime = GetCurrentTime();
		if (lastCrateGeneratedTimestamp > 0)
		{
			Debug.Log("Generate crates: " + (currentTime - lastCrateGeneratedTimestamp) + ", " + _crateTimeFull);
			// Example: with upd1lvl 4 the interval is 6 s, and 20 s since the last crate gives
			// floor(20 / 6) = 3 crates, stopping early if the layer reaches 16 objects.
			var crateCount = Mathf.FloorToInt((currentTime - lastCrateGeneratedTimestamp) / _crateTimeFull);
			var currLayer = GetLayerByLevel(BaseProfile.instance.upd4lvl);
			for (var i = 0; i < crateCount; i++)
			{
				if (CanCreateCatForLayer(currLayer))
				{
					SpawnCrate(BaseProfile.instance.upd4lvl, true);
				}
				else
				{
					break;
				}
			}

			// Carries the leftover time into the countdown: 20 % 6 = 2 s already elapsed, so the
			// next crate appears in 6 - 2 = 4 s.
			_crateAppearTime = _crateTimeFull - (currentTime - lastCrateGeneratedTimestamp) % (int)_crateTimeFull;
		}
	}

	/// <summary>
	/// After the offer is bought the magnet runs at once without cost. Otherwise a player with at
	/// least one crystal is asked to confirm, and a player with none is offered the crystal shop.
	/// CombineAll only charges the crystal when a merge will happen.
	/// </summary>
	public void Magneto()
	{
		Amplitude.Instance.logEvent("MagnetoButtonClick");
		Blur.enabled = true;

		if (BaseProfile.instance.OfferBuy == 1)
		{
			StartCoroutine(CombineAll());
		}
		else
		{
			int crystallsAmount = BaseProfile.instance.crystalls;
			if (crystallsAmount > 0)
			{
				MagnetoPopup.Show(Localizator.s("magneto_ask"), () => { StartCoroutine(CombineAll()); });
			}
			else
			{
				Popup.Show(Localizator.s("not_enough_crystals_buy"), () => { OpenCrystalShop(); });
			}
		}
	}

	/// <summary>
	/// Progress toward unlocking cats, capped at 100. Every cat adds 2 / 4^(catsOpened - level), so
	/// cats at the highest opened level count most. Each opened level adds a flat 4. Example:
	/// catsOpened 3 with cats at levels 3 and 2 gives 2 + 0.5 + 16 = 18.5%.
	/// </summary>
	public void SaveProgress()
	{
		var progress = 0f;
		foreach (var cat in _cats)
		{
			progress += ((2 / Mathf.Pow(2, 2 * (BaseProfile.instance.catsOpened - cat.CatLevel))));
		}

		progress += (BaseProfile.instance.catsOpened + 1) * 4;

		if (progress > 100)
		{
			progress = 100f;
		}

		BaseProfile.instance.OpenCatsProgress = progress;
		ProgressImage.fillAmount = progress * 0.01f;
		ProgressAnim.fillAmount = ProgressImage.fillAmount;
		PlanetPopup.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().fillAmount = progress * 0.01f;
		ProgressText.text = (System.Math.Round(progress, 2)) + "%";
	}

	/// <summary>
	/// n - progress, i - lvl
	/// </summary>
	private float F(int n, int i)
	{
		if (i == 0)
		{
			return 2 / Mathf.Pow(2, 2 * (n - i));
		}
		return 2 / Mathf.Pow(2, 2 * (n - i));
	}


	public void ProgressTap()
	{
		PlanetPopup.SetActive(true);

		Tutorial.Hide();
	}
	public void ProgressClose()
	{
		PlanetPopup.SetActive(false);
	}

	/// <summary>
	/// The magnet, for the current layer only. It opens the layer's crates and pulls the cats into
	/// the center while a hole animation plays. It then merges cat counts level by level until no
	/// pair is left, and spawns or removes cats to match the new counts. The Magneto button is
	/// disabled for the whole run and enabled again at the end.
	/// </summary>
	private IEnumerator CombineAll()
	{
		Amplitude.Instance.logEvent("MagnetoStart");
		Blur.enabled = false;
		canvasController.SetButtonEnabled(UIButtons.Magneto, false);
		var catsLevels = new List<int>();
		var combine = false;
		// Bounds of the current layer's levels. Layer 1, for example, spans 6 to 11.
		var minCatLevel = CurrLayer * 6;
		var maxCatLevel = (CurrLayer + 1) * 6 - 1;
		var centerPoint = new Vector2(0f, 0.88f);
		// Layer 4 cats are never pulled in. On that layer the magnet just shows a message.
		if (CurrLayer == 4)
		{
			Popup.Show(Localizator.s("brain_cat_message"));
			canvasController.SetButtonEnabled(UIButtons.Magneto, true);
		}
		else
		{
			// A merge is possible if some level at or below the layer's top appears twice. The
			// check reads the level list built from earlier cats, so the second cat of a pair must
			// be visible. Layer 4 cats are left out.
			for (var i = 0; i < _cats.Count; i++)
			{
				var catLevel = _cats[i].CatLevel;

				if (_cats[i].Layer != 4)
				{
					if (catsLevels.Contains(catLevel) && catLevel <= maxCatLevel && !_cats[i].IsHided)
					{
						combine = true;
					}

					catsLevels.Add(catLevel);
				}
			}

			// Crates exist only at the crate level, so they count as cats of their level only when
			// layer 0 is shown.
			if (CurrLayer == 0)
			{
				for (var i = 0; i < _crates.Count; i++)
				{
					var catLevel = _crates[i].Level;

					if (catsLevels.Contains(catLevel) && catLevel <= maxCatLevel)
					{
						combine = true;
					}

					catsLevels.Add(catLevel);
				}
			}



			if (combine)
			{
				// A crystal is spent only when something will actually merge, and never after the offer
				// was bought (that path asks for no crystal).
				if (BaseProfile.instance.OfferBuy != 1)
				{
					BaseProfile.instance.crystalls -= 1;
				}
				magnetoSound.Play();

				// OpenCrate removes the crate from _crates, so the index stays put after a match
				// and moves on only past a crate outside the layer's range.
				var offset = 0;
				while (_crates.Count - offset > 0)
				{
					if (_crates[offset].Level >= minCatLevel && _crates[offset].Level <= maxCatLevel)
					{
						OpenCrate(_crates[offset]);
					}
					else
					{
						offset++;
					}
				}

				// Taken before the crates' new cats are tagged or found, so the animation below
				// moves every tagged cat outside layer 4.
				var catsArr = GameObject.FindGameObjectsWithTag("cat");

				foreach (var cat in catsArr)
				{
					if (cat.GetComponent<Cat>().Layer != 4)
					{
						cat.GetComponent<Cat>().SetReady(false);
						cat.GetComponent<Cat>().IsTransition = true;
					}
				}

				var countIter = 0;
				Hole.SetActive(true);
				Hole.GetComponent<SkeletonGraphic>().Initialize(true);
				// 60 steps with 0.025 s waits, at least about 1.5 s. Each step eases cats toward
				// the center and shrinks them by 0.01 until either axis reaches 0.1. A cat that
				// fails, for instance one destroyed mid-loop, is logged and skipped.
				while (countIter < 60)
				{
					foreach (var cat in catsArr)
					{
						try
						{
							if (cat.GetComponent<Cat>().Layer != 4)
							{
								cat.GetComponent<Transform>().position = Vector2.Lerp(cat.GetComponent<Transform>().position, centerPoint, 3 * Time.deltaTime);

								if (cat.GetComponent<Transform>().localScale.y > 0.1f)
								{
									if (cat.GetComponent<Transform>().localScale.x > 0.1f)
									{
										cat.GetComponent<Transform>().localScale -= new Vector3(0.01f, 0.01f, 0f);
									}
								}
							}
						}
						catch (Exception ex)
						{
							Debug.Log(ex.Message);
						}
					}

					countIter++;
					yield return new WaitForSeconds(0.025f);
				}
				// Scales are reset to each cat's StartScale before the counts are rebuilt. Cats
				// kept after the merge then look normal.
				for (var i = 0; i < catsArr.Length; i++)
				{
					try
					{
						if (catsArr[i].GetComponent<Cat>().Layer != 4)
						{
							catsArr[i].GetComponent<Transform>().localScale = catsArr[i].GetComponent<Cat>().StartScale;
						}
					}
					catch (Exception ex)
					{
						Debug.Log(ex.Message);
					}
				}
				Hole.SetActive(false);
				foreach (var cat in catsArr)
				{
					try
					{
						if (cat.GetComponent<Cat>().Layer != 4)
						{
							cat.SetActive(true);
							cat.GetComponent<Cat>().SetReady(true);
						}
					}
					catch
					{
					}
				}
				// Counts cats per level across every layer. oldCats keeps the starting counts and
				// cats is merged repeatedly. Levels outside the layer pass through CombineLine
				// unchanged.
				var combinedAll = false;
				var oldCats = new Dictionary<int, int>();
				var cats = new Dictionary<int, int>();
				for (var i = 0; i < _cats.Count; i++)
				{
					var curCat = _cats[i].CatLevel;
					if (!cats.ContainsKey(curCat))
					{
						cats.Add(curCat, 0);
					}
					cats[curCat]++;

					if (!oldCats.ContainsKey(curCat))
					{
						oldCats.Add(curCat, 0);
					}
					oldCats[curCat]++;
				}

				// Repeats single-pass merges until a pass changes nothing. Example: five level-0
				// cats give {0:1, 1:2}, then {0:1, 1:0, 2:1}, then no change.
				while (!combinedAll)
				{
					cats = CombineLine(cats, minCatLevel, maxCatLevel, out combinedAll);
				}

				foreach (var cat in oldCats)
				{
					if (!cats.ContainsKey(cat.Key))
					{
						cats.Add(cat.Key, 0);
					}
				}

				// Each level's new count is compared with its old count. Extra cats are spawned at
				// random points with the mixing and magnet flags set. Surplus cats are removed one
				// at a time. Every level in either map is covered because the maps are first
				// filled with each other's keys.
				foreach (var cat in cats)
				{
					if (!oldCats.ContainsKey(cat.Key))
					{
						oldCats.Add(cat.Key, 0);
					}
					var oldCatsOfKind = oldCats[cat.Key];
					if (cat.Value > oldCatsOfKind)
					{
						for (var i = 0; i < (cat.Value - oldCatsOfKind); i++)
						{
							var pos = new Vector2(Random.Range(GameArea.xMin, GameArea.xMax),
								Random.Range(GameArea.yMin, GameArea.yMax));
							SpawnCat(pos, cat.Key, false, true, true);
						}
					}
					else if (cat.Value < oldCatsOfKind)
					{
						for (var i = 0; i < (oldCatsOfKind - cat.Value); i++)
						{
							RemoveCatAtLevel(cat.Key);
						}
					}
				}

				// RemoveCatAtLevel untags removed cats, so this search finds only survivors and
				// new spawns.
				var catsArrNew = GameObject.FindGameObjectsWithTag("cat");

				foreach (var cat in catsArrNew)
				{
					if (cat.GetComponent<Cat>().Layer != 4)
					{
						cat.GetComponent<Cat>().SetReady(false);
						cat.transform.position = centerPoint;
						cat.SetActive(false);
					}
				}

				// All cats are first stacked at the center and hidden. They are then shown again
				// one per frame, each heading to a random point, so they spread out of the hole
				// one after another.
				foreach (var cat in catsArrNew)
				{
					if (cat.GetComponent<Cat>().Layer != 4)
					{
						cat.SetActive(true);
						cat.GetComponent<Cat>().GoToRandomPoint();
						yield return null;

					}
				}
			}
			else
			{
				Popup.Show(Localizator.s("no_cats_message"));
			}
		}
		canvasController.SetButtonEnabled(UIButtons.Magneto, true);
	}

	/// <summary>
	/// Removes the first cat found at this level. The tag is cleared at once so
	/// FindGameObjectsWithTag no longer returns it, whenever the object itself goes away.
	/// </summary>
	private void RemoveCatAtLevel(int level)
	{
		for (var i = 0; i < _cats.Count; i++)
		{
			if (_cats[i].CatLevel == level)
			{
				_cats[i].tag = "Untagged";
				_cats[i].Death();
				_cats.RemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// One merge pass over per-level counts. Inside the range, an odd count keeps one cat and half
	/// of the count, rounded down, moves up a level. Example: {3:5} becomes {3:1, 4:2}. Results
	/// land in a new map so counts promoted this pass wait for the next pass. result ends false if
	/// anything merged.
	/// </summary>
	private Dictionary<int, int> CombineLine(Dictionary<int, int> cats, int minLevel, int maxLevel,
		out bool result)
	{
		result = true;
		var newcats = new Dictionary<int, int>();
		foreach (var c in cats)
		{
			if (!newcats.ContainsKey(c.Key))
			{
				newcats.Add(c.Key, 0);
			}

			if (c.Value > 1 && c.Key >= minLevel && c.Key <= maxLevel)
			{
				var halfCount = Mathf.FloorToInt(c.Value / 2f);
				newcats[c.Key] += c.Value % 2;
				if (!newcats.ContainsKey(c.Key + 1))
				{
					newcats.Add(c.Key + 1, 0);
				}

				newcats[c.Key + 1] += halfCount;
				result = false;
			}
			else
			{
				newcats[c.Key] += c.Value;
			}
		}

		return newcats;
	}

	/// <summary>
	/// Restored cats get random positions in the game area at z -100 and skip the spawn effects.
	/// </summary>
	private void RessurectCatAtLevel(int lvl, int num)
	{
		for (var i = 0; i < num; i++)
		{
			var x = Random.Range(GameArea.xMin, GameArea.xMax);
			var y = Random.Range(GameArea.yMin, GameArea.yMax);
			SpawnCat(new Vector3(x, y, -100), lvl, true);
		}
	}

	private void RessurectCrateAtLevel(int lvl, int num)
	{
		for (var i = 0; i < num; i++)
		{
			SpawnCrate(lvl, true);
		}
	}

	/// <summary>
	/// Credits coins for the time since lastTimestamp at the saved coin rate. The timestamp is
	/// saved first, so a second call soon after pays only for the few seconds between them. Start
	/// uses the capped form. Focus and resume pass false and pay the full gap. Example: upd3lvl 2
	/// caps at 180 min (10800 s), so 5 hours away at 50 C/S pays 540000.
	/// </summary>
	private void CalculateOffMoney(bool withDialog = true)
	{
		var lastTimestamp = BaseProfile.instance.lastTimestamp;

		if (lastTimestamp > 0)
		{
			var currentTime = GetCurrentTime();
			BaseProfile.instance.lastTimestamp = currentTime;
			BaseProfile.instance.forceSave();
			var totalTimeSeconds = currentTime - lastTimestamp;
			var offSeconds = totalTimeSeconds;

			Debug.Log("Restore time: " + totalTimeSeconds);

			if (withDialog)
			{
				// With upd3lvl = 0 the cap is 7200 s. Each upgrade level adds 1800.
				var maxOfflineSeconds = (120 + BaseProfile.instance.upd3lvl * 30) * 60;
				offSeconds = totalTimeSeconds <= maxOfflineSeconds ? totalTimeSeconds : maxOfflineSeconds;
			}

			// Zero or negative elapsed time, such as after the clock was moved back, pays nothing.
			var val = offSeconds * BaseProfile.instance.cps;
			if (val > 0)
			{
				BaseProfile.instance.coins += (long)val;
			}
		}
		_isRewardCollected = true;
	}

	/// <summary>
	/// Interval is 10 - upd1lvl seconds, and the countdown restarts at the full value.
	/// </summary>
	public void SetCrateAppearTime()
	{
		_crateTimeFull = 10 - BaseProfile.instance.upd1lvl;
		_crateAppearTime = 10 - BaseProfile.instance.upd1lvl;
	}

	/// <summary>
	/// Shortens amounts with T, B, M or K suffixes and two decimals. Example: 1234567 gives
	/// "1.23M", and 999 stays "999". The float overload below uses the same thresholds.
	/// </summary>
	public static string FormatPrice(long value)
	{
		var valText = string.Empty;
		if (value >= 1000000000000)
		{
			valText = string.Format("{0:0.00}T", value / 1000000000000f);
		}
		else if (value >= 1000000000)
		{
			valText = string.Format("{0:0.00}B", value / 1000000000f);
		}
		else if (value >= 1000000)
		{
			valText = string.Format("{0:0.00}M", value / 1000000f);
		}
		else if (value >= 1000)
		{
			valText = string.Format("{0:0.00}K", value / 1000f);
		}
		else
		{
			valText = string.Format("{0}", value);
		}

		return valText;
	}

	public static string FormatPrice(float value)
	{
		var valText = string.Empty;
		if (value >= 1000000000000f)
		{
			valText = string.Format("{0:0.00}T", value / 1000000000000f);
		}
		else if (value >= 1000000000f)
		{
			valText = string.Format("{0:0.00}B", value / 1000000000f);
		}
		else if (value >= 1000000f)
		{
			valText = string.Format("{0:0.00}M", value / 1000000f);
		}
		else if (value >= 1000f)
		{
			valText = string.Format("{0}K", (value / 1000f).ToString("0.00"));
		}
		else
		{
			valText = string.Format("{0}", value);
		}

		return valText;
	}

	public void SetScore()
	{
		_score = BaseProfile.instance.coins;
		_crystall = BaseProfile.instance.crystalls;
		_scoreText.text = FormatPrice(_score);
		_crystallText.text = FormatPrice(_crystall);
	}

	/// <summary>
	/// Adds coins, refreshes both counters, and pulses the coin icon to 1.2 times its starting
	/// scale and back over 0.6 s.
	/// </summary>
	public void IncreaseScoreAmount(int n)
	{
		BaseProfile.instance.coins += n;
		SetScore();

		var seq = DOTween.Sequence();
		seq.Append(_topFish.transform.DOScale(new Vector3(_topFishStartScale.x * 1.2f,
			_topFishStartScale.y * 1.2f, _topFishStartScale.z * 1.2f), 0.3f));
		seq.Append(_topFish.transform.DOScale(_topFishStartScale, 0.3f));
	}

	/// <summary>
	/// Shop and popup openers call this so taps cannot reach cats or crates behind them. Note that
	/// Update sets cat and crate colliders again each frame by layer.
	/// </summary>
	public void DeactivateElemsColliders()
	{
		for (var i = 0; i < _cats.Count; i++)
		{
			_cats[i].GetCollider().enabled = false;
		}

		for (var i = 0; i < _crates.Count; i++)
		{
			_crates[i].GetCollider().enabled = false;
		}
	}

	public void ActivateElemsColliders()
	{
		for (var i = 0; i < _cats.Count; i++)
		{
			_cats[i].GetCollider().enabled = true;
		}

		for (var i = 0; i < _crates.Count; i++)
		{
			_crates[i].GetCollider().enabled = true;
		}
	}

	public void FinishSucessPurchasing()
	{
		CloseCrystalShop();
		CloseUpgradeShop();
	}


	public void SetCrystallAmount(int amount)
	{
		BaseProfile.instance.crystalls += amount;
		SetScore();
	}

	/// <summary>
	/// During the tutorial the pointer goes to the first shop item's price, and scrolling, the
	/// crystal button and closing are locked, leaving only the purchase. Outside the tutorial each
	/// open counts toward the interstitial.
	/// </summary>
	public void OpenCatShop()
	{
		Blur.enabled = true;
		canvasController.CrystalShopButton.enabled = false;
		DeactivateElemsColliders();

		buttonClick.Play();
		canvasController.CatShopPopup.gameObject.SetActive(true);

		if (isTutor)
		{
			Tutorial.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			Vector2 scrollPointPosition = canvasController.CatShopPopup.GetShopElements()[0].GetPrice().transform.position;
			Tutorial.Move(scrollPointPosition, () =>
			{
				Tutorial.Blink();
			});
			catShopScrollRect.vertical = false;
			cat1crysButton.GetComponent<Button>().enabled = false;
			closeCatShopButton.GetComponent<Button>().enabled = false;
			canvasController.CatShopButton.enabled = false;
		}
		else
		{
			_currentInterstitialCounter++;
			CheckForIntertitial();
		}
	}

	public void OnSpecialOfferClick()
	{
		OfferPopup.SetActive(true);
	}

	public void OnBuyOfferClick()
	{
		PurchaserObject.BuyConsumable("com.selrarel.cats.evolution.superoffer");
	}

	public void BuyOffer()
	{
		Amplitude.Instance.logEvent("SpecialOfferBuy");
		OfferTimer.ActiveOffer = false;
		OfferPopup.SetActive(false);
	}
	/// <summary>
	/// Unlike the cat shop, this counts toward the interstitial during the tutorial too. The
	/// tutorial path locks the other upgrade buttons and the close button, leaving the first
	/// upgrade.
	/// </summary>
	public void OpenUpgradeShop()
	{
		Amplitude.Instance.logEvent("UpgradeButtonClick");
		Blur.enabled = true;
		canvasController.SetButtonEnabled(UIButtons.CrystalShop, false);
		DeactivateElemsColliders();

		if (isTutor)
		{
			Tutorial.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
			Vector2 scrollPointPosition = canvasController.UpgradeShopPopup.Price1Text.transform.position;
			Tutorial.Move(scrollPointPosition, () =>
			{
				Tutorial.Blink();
			});
			upgShop2Button.GetComponent<Button>().enabled = false;
			upgShop3Button.GetComponent<Button>().enabled = false;
			upgShop4Button.GetComponent<Button>().enabled = false;
			closeUpgradeShopButton.GetComponent<Button>().enabled = false;
			canvasController.SetButtonEnabled(UIButtons.Upgrades, false);
		}

		buttonClick.Play();
		canvasController.UpgradeShopPopup.gameObject.SetActive(true);

		_currentInterstitialCounter++;
		CheckForIntertitial();
	}

	/// <summary>
	/// A rooted device or an unavailable store shows a message instead of the shop.
	/// </summary>
	public void OpenCrystalShop()
	{
		if (RootChecker.IsRootedDevice())
		{
			Popup.Show(Localizator.s("rooted_device"));
		}
		else if (Purchaser.IsShopAvailable)
		{
			DeactivateElemsColliders();

			buttonClick.Play();
			canvasController.CrystalShopPopup.SetActive(true);
		}
		else
		{
			Popup.Show(Dordevel.Localizator.s("unable_show_shop"));
		}
	}

	/// <summary>
	/// The blur stays on if the multi-coins popup is still open behind the shop. The close path
	/// re-enables every button the tutorial locked.
	/// </summary>
	public void CloseUpgradeShop()
	{
		if (!MultiCoinsPopup.activeSelf)
		{
			Blur.enabled = false;
		}

		canvasController.SetButtonEnabled(UIButtons.CrystalShop, true);
		upgShop2Button.GetComponent<Button>().enabled = true;
		upgShop3Button.GetComponent<Button>().enabled = true;
		upgShop4Button.GetComponent<Button>().enabled = true;
		closeUpgradeShopButton.GetComponent<Button>().enabled = true;

		ActivateElemsColliders();
		buttonClick.Play();
		canvasController.UpgradeShopPopup.gameObject.SetActive(false);
	}

	public void CloseCrystalShop()
	{
		if (!MultiCoinsPopup.activeSelf)
		{
			Blur.enabled = false;
		}
		ActivateElemsColliders();
		buttonClick.Play();
		canvasController.CrystalShopPopup.SetActive(false);
	}

	public void CloseStartPopup()
	{
		Blur.enabled = false;
		buttonClick.Play();
		StartPopup.gameObject.SetActive(false);
	}

	public void CloseCatShop()
	{
		Blur.enabled = false;
		canvasController.SetButtonEnabled(UIButtons.CrystalShop, true);
		catShopScrollRect.vertical = true;
		cat1crysButton.GetComponent<Button>().enabled = true;
		closeCatShopButton.GetComponent<Button>().enabled = true;
		ActivateElemsColliders();
		buttonClick.Play();
		canvasController.CatShopPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates a cat, or upgrades the top one. Every call raises isTransitionOpen to the cat's
	/// layer. New spawns play an explosion and send sparks to the progress button. A cat from a
	/// merge whose layer is not shown sends a bubble copy to that layer's button. A level above
	/// catsOpened records the unlock and opens the popup.
	/// </summary>
	public void SpawnCat(Vector3 pos, int level, bool isRessurect, bool fromMixing = false, bool fromMagneto = false)
	{
		var upgradeLevel = 0;
		var upgradeLayer = GetLayerByLevel(level);
		if (BaseProfile.instance.isTransitionOpen < upgradeLayer)
		{
			BaseProfile.instance.isTransitionOpen = upgradeLayer;
		}

		// Levels at or above the last sprite index are clamped to it. A new, non-restored top cat
		// raises the shared MaxLevelCatUpgrade, and an existing top cat only takes the new upgrade
		// level, so at most one top cat is added through here.
		if (level >= CatSprites.Length - 1)
		{
			level = CatSprites.Length - 1;

			if (!isRessurect)
			{
				BaseProfile.instance.MaxLevelCatUpgrade++;
			}

			var existingCat = _cats.Find(c => c.CatLevel == level);
			if (existingCat != null)
			{
				existingCat.SetUpgradeLevel(BaseProfile.instance.MaxLevelCatUpgrade);

				var layer = GetLayerByLevel(level);
				if (CurrLayer != layer && layer < canvasController.LevelsButtons.Length)
				{
					StartCoroutine(AnimateButtonLevel(layer));
				}

				ShowRespawnButton();
				return;
			}

			upgradeLevel = BaseProfile.instance.MaxLevelCatUpgrade;
			if (BaseProfile.instance.isTransitionOpen < upgradeLayer)
			{
				BaseProfile.instance.isTransitionOpen = upgradeLayer;
			}

			_catsToNewLocation = canvasController.ShowLevelsButtons();

			ShowRespawnButton();
		}
		// Refreshes the level buttons for every spawn. The returned count also updates how many
		// cats the next location still needs.
		_catsToNewLocation = canvasController.ShowLevelsButtons();
		var catGo = Instantiate(CatPrefab, pos, Quaternion.identity);
		var cat = catGo.GetComponent<Cat>();
		_cats.Add(cat);

		catGo.transform.SetParent(ParentToObjects);

		cat.GameController = this;
		cat.MagnetoPopup = MagnetoPopup.gameObject;
		cat.SetStartState(level, CatSprites[level], isRessurect, upgradeLevel, _fishStack);

		// Restored cats skip the effects. The explosion is scaled to four times the cat and
		// destroyed when its one-shot "expl" animation completes.
		if (!isRessurect)
		{
			GameObject expl = Instantiate(poof, pos, Quaternion.identity);
			expl.transform.localScale = catGo.transform.localScale * 4;
			GameObject spark = Instantiate(Spark, ParentToObjects.transform);
			spark.transform.position = expl.transform.position;
			foreach (var s in spark.GetComponentsInChildren<Spark>())
			{
				s.Move(ProgressButton.transform.position, () =>
				{
					ProgressButton.GetComponent<ProgressAnim>().Anim();
				});
			}


			var skele = expl.GetComponent<SkeletonAnimation>();
			skele.AnimationState.Complete += delegate
			{
				Destroy(expl);
			};
			skele.state.SetAnimation(0, "expl", false);



			if (CurrLayer != upgradeLayer && upgradeLayer < canvasController.LevelsButtons.Length)
			{
				StartCoroutine(AnimateButtonLevel(upgradeLayer));
			}
			// Only merged cats landing on another layer send the bubble, which flies toward that
			// layer's button. Layers without a button index are excluded by the check above.
			if (fromMixing)
			{
				if (upgradeLayer != CurrLayer)
				{
					BubbleCatController bubbleCat = _bubbleCatStack.Get();
					bubbleCat.ShowAt(catGo.transform.position, catGo.transform.localScale, CatSprites[level],
						canvasController.LevelsButtons[upgradeLayer].transform);

				}
			}
		}

		// Reapplies visibility for the current layer so the new cat shows or hides like the
		// others.
		ShowLayer(CurrLayer);

		if (level > BaseProfile.instance.catsOpened)
		{
			BaseProfile.instance.catsOpened = level;
			Amplitude.Instance.logEvent("UnlockedCat", new Dictionary<string, object> { { "Level", level } });
			if (CurrLayer != upgradeLayer)
			{
				// Leaving the current layer, only levels 6, 12, 18 and 24, the first cat of a new
				// layer, set the flag for the fly-to-button effect. On the current layer the
				// new-cat sound plays at once.
				_unlocklevel = level == 6 || level == 12 || level == 18 || level == 24;
				_unlockLayer = upgradeLayer;
				Amplitude.Instance.logEvent("UnlockedWorld", new Dictionary<string, object> { { "World", upgradeLayer } });
			}
			else
			{
				newCat.Play();
			}
			ShowUnlockedPopup(level);
		}
	}

	/// <summary>
	/// Checks that the cat three below the highest opened one has been bought at least once. Levels
	/// at or below 1 always pass.
	/// </summary>
	public bool CheckIsLastCatBuyed()
	{
		var catLevel = BaseProfile.instance.catsOpened - 3;
		return catLevel <= 1 || BaseProfile.instance.GetCatPurchased(catLevel) > 0;
	}

	private IEnumerator AnimateButtonLevel(int level)
	{
		yield return new WaitForSeconds(0.7f);
		canvasController.LevelsButtons[level].GetComponent<Animator>().Play("levelHigh");
	}

	private IEnumerator ShowUnlockedPopupDelayed(int level, float delay)
	{
		yield return new WaitForSeconds(delay);
		newCat.Play();
		ShowUnlockedPopup(level);
	}

	/// <summary>
	/// Example: levels 0-5 give 0, 6-11 give 1, and 24 gives 4.
	/// </summary>
	private int GetLayerByLevel(int level)
	{
		return Mathf.FloorToInt(level / 6f);
	}

	/// <summary>
	/// Fires only on exact equality, which works because every caller adds one before calling. A
	/// new target is drawn after each ad.
	/// </summary>
	private void CheckForIntertitial()
	{
		if (_currentInterstitialCounter == _interStitialCounter)
		{
			DordevelLocator.getPlugin().ShowInterstitial();
			GenerateInterStitialCounter();
		}
	}

	public void OnCloseMultiCoinsPopup()
	{
		Blur.enabled = false;
		MultiCoinsPopup.SetActive(false);
	}

	/// <summary>
	/// An unlocked button moves to its layer. A first visit to a layer above 0 swaps child 0 for
	/// child 3 on the button. A locked button flashes at alpha for 0.5 s, restarting any running
	/// flash, and opens the location popup when the layer is near.
	/// </summary>
	public void MoveToLevelButton(int to)
	{
		if (to != CurrLayer)
		{
			if (!canvasController.LevelsButtons[to].GetComponent<ButtonsController>().LockState)
			{
				canvasController.LevelsButtons[to].GetComponent<Animator>().SetBool("Disable", false);
				if (canvasController.LevelsButtons[to].transform.GetChild(0).gameObject.activeSelf && to != 0)
				{
					canvasController.LevelsButtons[to].transform.GetChild(0).gameObject.SetActive(false);
					canvasController.LevelsButtons[to].transform.GetChild(3).gameObject.SetActive(true);
				}
				MoveToLevel(to);
			}
			else
			{
				canvasController.LevelsButtons[to].GetComponent<Animator>().SetBool("Disable", true);
				canvasController.LevelsButtonsImages[to - 1].color = canvasController.AlphaColor;
				canvasController.LevelsButtons[to].GetComponent<Image>().color = canvasController.AlphaColor;
				canvasController.LevelsButtons[to].GetComponentInChildren<SkeletonGraphic>().Initialize(true);
				if (_colorCoroutine != null)
				{
					StopCoroutine(_colorCoroutine);
				}
				_colorCoroutine = StartCoroutine(Colors(to));
				// Example: catsOpened 8 gives 9 / 6 + 1 = 2.5, so the popup opens for layers 1 and
				// 2 but not 3.
				if (((BaseProfile.instance.catsOpened + 1) / 6f + 1) > to)
				{
					LocationPopup.SetActive(true);
					LocationPopup.GetComponent<PopupLocationController>().Show(_catsToNewLocation, to);
				}
			}
		}
	}

	public void CLoseLocationPopup()
	{
		Blur.enabled = false;
		LocationPopup.SetActive(false);
	}
	/// <summary>
	/// Ends the locked-button flash. LevelsButtonsImages is indexed one below the button number.
	/// </summary>
	private IEnumerator Colors(int number)
	{
		yield return new WaitForSeconds(0.5f);
		canvasController.LevelsButtonsImages[number - 1].color = canvasController.NormalColor;
		canvasController.LevelsButtons[number].GetComponent<Image>().color = canvasController.NormalColor;
	}

	public void MoveToLevel(int to)
	{
		MoveToLevel(to, true);
	}

	/// <summary>
	/// Needs MaxLevelCatUpgrade of 4 or more. After confirmation it clears coins, opened cats,
	/// progress and saved counts, and destroys every cat and crate. It adds 30 crystals, raises
	/// UniverseLevel, and returns to layer 0 with the UI reset.
	/// </summary>
	public void RespawnUniverse()
	{
		if (BaseProfile.instance.MaxLevelCatUpgrade >= 4)
		{
			Popup.Show(Localizator.s("respawn_message"), () =>
			{
				BaseProfile.instance.MaxLevelCatUpgrade = 0;
				BaseProfile.instance.catsOpened = 0;
				BaseProfile.instance.isTransitionOpen = 0;
				BaseProfile.instance.crystalls += 30;
				BaseProfile.instance.coins = 0;
				BaseProfile.instance.OpenCatsProgress = 0;

				for (var i = 0; i < CatSprites.Length; i++)
				{
					BaseProfile.instance.SetCatAtGame(i + 1, 0);
					BaseProfile.instance.SetCatPurchased(i + 1, 0);
				}

				for (var i = 0; i < _cats.Count; i++)
				{
					Destroy(_cats[i].gameObject);
				}

				_cats.Clear();

				for (var i = 0; i < _crates.Count; i++)
				{
					Destroy(_crates[i].gameObject);
				}

				_crates.Clear();

				BaseProfile.instance.UniverseLevel++;
				MoveToLevel(0);
				ShowUniverseLevel();
				_catsToNewLocation = canvasController.ShowLevelsButtons();
				SetScore();
				canvasController.Wiki.ReSpawn(500);
				ProgressAnim.fillAmount = 0;
				ProgressImage.fillAmount = 0;
				PlanetPopup.transform.GetChild(0).GetChild(1).GetChild(1).GetComponent<Image>().fillAmount = 0;
				ProgressText.text = 0 + "%";
			});
		}
		else
		{
			Popup.Show(Localizator.s("respawn_message_info"));
		}
	}

	/// <summary>
	/// The respawn button is shown only on layer 4 or higher.
	/// </summary>
	private void ShowRespawnButton()
	{
		RespawnButton.gameObject.SetActive(CurrLayer >= 4);
	}

	public void ShowWiki()
	{
		Blur.enabled = true;
		canvasController.Wiki.gameObject.SetActive(true);
	}

	/// <summary>
	/// Switches the shown layer. Every call counts toward the interstitial, including re-selecting
	/// the current layer, which skips the animation. While a transition runs the call is dropped
	/// before CurrLayer changes.
	/// </summary>
	public void MoveToLevel(int to, bool animated)
	{
		if (to == CurrLayer)
		{
			animated = false;
		}

		if (_isTransitionInProcess)
		{
			return;
		}

		var prevLayer = CurrLayer;
		CurrLayer = to;

		buttonClick.Play();

		if (BaseProfile.instance.isTransitionOpen < CurrLayer)
		{
			BaseProfile.instance.isTransitionOpen = CurrLayer;
		}

		ShowRespawnButton();

		// The glow pops from 0.1 to 1.2 scale on the new button. It slides from the old button
		// when there was one, and appears in place on the first call from Start.
		if (prevLayer != CurrLayer)
		{
			canvasController.LevelButtonGlow.position =
				canvasController.LevelsButtons[CurrLayer].transform.position;
			canvasController.LevelButtonGlow.localScale = Vector3.one * 0.1f;
			canvasController.LevelButtonGlow.DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.OutBack)
				.Play();

			if (prevLayer >= 0)
			{
				canvasController.LevelButtonGlow.position =
					canvasController.LevelsButtons[prevLayer].transform.position;
				canvasController.LevelButtonGlow.DOMove(
					canvasController.LevelsButtons[CurrLayer].transform.position, 0.5f)
					.SetEase(Ease.OutExpo).Play();
			}
			else
			{
				canvasController.LevelButtonGlow.position = canvasController.LevelsButtons[CurrLayer].transform.position;
			}
		}

		if (animated)
		{
			var disappearColor = new Color(1, 1, 1, 0);

			var disapearScale = Vector3.one * 0.1f;
			var appearScale = Vector3.one * 5f;

			// Moving up, the old scene shrinks to 0.1 and the new background grows down from 5, so
			// it looks like zooming out. Moving down reverses both scales.
			if (prevLayer > CurrLayer)
			{
				disapearScale = Vector3.one * 5f;
				appearScale = Vector3.one * 0.1f;
			}

			var seq = DOTween.Sequence();

			BackGround.transform.localScale = Vector3.one;
			seq.Append(BackGround.transform.DOScale(disapearScale, 1f));
			BackGround.GetComponent<Image>().color = Color.white;
			seq.Join(BackGround.GetComponent<Image>().DOColor(disappearColor, 1f));

			BackGroundNew.transform.localScale = appearScale;
			BackGroundNew.SetActive(true);
			if (Backgrounds.Length > CurrLayer)
			{
				BackGroundNew.GetComponent<Image>().sprite = Backgrounds[CurrLayer];
			}
			else
			{
				BackGroundNew.GetComponent<Image>().sprite = null;
			}
			BackGroundNew.GetComponent<Image>().color = disappearColor;
			seq.Join(BackGroundNew.transform.DOScale(Vector3.one, 1f));
			seq.Join(
				BackGroundNew.GetComponent<Image>().DOColor(Color.white, 1f));

			ParentToObjects.localScale = Vector3.one;
			seq.Join(ParentToObjects.DOScale(disapearScale, 1f));

			// Every child of ParentToObjects is hidden for the zoom. The cats are shown again only
			// to fade their two renderers out in 0.3 s, so fish and crates vanish at once while
			// cats fade.
			foreach (Transform tr in ParentToObjects)
			{
				tr.gameObject.SetActive(false);
			}

			foreach (var cat in _cats)
			{
				var renderer1 = (SpriteRenderer)cat.GetRenderer(0);
				var renderer2 = (SpriteRenderer)cat.GetRenderer(1);

				renderer1.color = Color.white;
				seq.Join(
					renderer1.DOColor(disappearColor, 0.3f));
				renderer2.color = Color.white;
				seq.Join(
					renderer2.DOColor(disappearColor, 0.3f));
				cat.gameObject.SetActive(true);
			}

			_fishStack.Reset();

			// Set after the tween is built and cleared on completion. Until then Update does
			// nothing and drops cannot merge.
			_isTransitionInProcess = true;

			seq.OnComplete(() =>
			{
				_isTransitionInProcess = false;
				SetLayerImages(to);
				_fishStack.Reset();
			}).Play();
		}
		else
		{
			SetLayerImages(to);
		}

		_currentInterstitialCounter++;
		CheckForIntertitial();
	}

	/// <summary>
	/// Final state after a layer change. The new background sprite moves onto the main background,
	/// scales and colors are reset, the layer's visibility is applied, every child is shown again,
	/// and cat renderers return to opaque white.
	/// </summary>
	private void SetLayerImages(int layer)
	{
		BackGround.GetComponent<Image>().sprite = BackGroundNew.GetComponent<Image>().sprite;
		BackGround.transform.localScale = Vector3.one;
		BackGround.GetComponent<Image>().color = Color.white;
		BackGroundNew.SetActive(false);
		ParentToObjects.localScale = Vector3.one;

		ShowLayer(layer);

		foreach (Transform tr in ParentToObjects)
		{
			tr.gameObject.SetActive(true);
		}

		foreach (var cat in _cats)
		{
			((SpriteRenderer)cat.GetRenderer(0)).color = Color.white;
			((SpriteRenderer)cat.GetRenderer(1)).color = Color.white;
		}
	}

	/// <summary>
	/// Cats in levels to * 6 up to, but not including, (to + 1) * 6 are made visible and clickable
	/// in the "game" sorting layer. All others move to "default" and stop taking clicks. Crates are
	/// shown or hidden together, depending on whether this layer is the crate level's layer.
	/// </summary>
	private void ShowLayer(int to)
	{
		CurrLayer = to;
		var min = to * 6;
		var max = (to + 1) * 6;

		for (var i = 0; i < _cats.Count; i++)
		{
			var cat = _cats[i];

			var curCatLevel = cat.CatLevel;
			if (curCatLevel >= min && curCatLevel < max)
			{
				cat.IsHided = false;
				cat.SetSortingOrderLayer("game");
				cat.GetCollider().enabled = true;
			}
			else
			{
				cat.IsHided = true;
				cat.SetSortingOrderLayer("default");
				cat.GetCollider().enabled = false;
			}
		}

		for (var i = 0; i < _crates.Count; i++)
		{
			var crate = _crates[i];
			if (CurrLayer != GetLayerByLevel(BaseProfile.instance.upd4lvl))
			{
				crate.SetSortingOrderLayer("default");
				crate.GetCollider().enabled = false;
			}
			else
			{
				crate.SetSortingOrderLayer("game");
				crate.GetCollider().enabled = true;
			}
		}
	}

	/// <summary>
	/// Shows the new-cat popup. It also updates the next layer button's fill and the hint of how
	/// many cats remain before that layer opens.
	/// </summary>
	private void ShowUnlockedPopup(int level)
	{
		if (isTutor)
		{
			Tutor.SetActive(false);
		}
		DeactivateElemsColliders();

		// Folds the level into a 1-7 count within its layer group. Example: level 5 gives 6 with
		// button 1, so the fill is 86% and 1 cat is needed. Level 6 gives 7, which opens the
		// region. Level 7 gives 2 with button 2, so the fill is 29%.
		var levelsCount = level + 1;
		countLevels = 1;

		while (levelsCount > 7)
		{
			levelsCount = levelsCount - 6;
			countLevels += 1;
		}
		// A count of 7 means the cat opened a new layer. The text is cleared, the region button
		// shows that location's sprite, and the next button, up to index 4, starts with round(2 /
		// 0.14) = 14% fill.
		if (levelsCount == 7)
		{
			InfoText.transform.localPosition = new Vector3(InfoText.transform.localPosition.x, -234.4f, InfoText.transform.position.z);
			InfoText.text = string.Empty;
			canvasController.LevelsButtons[countLevels].GetComponent<ButtonsController>().HideFill();
			if (countLevels + 1 < 5)
			{
				canvasController.LevelsButtons[countLevels + 1].SetActive(true);
				canvasController.LevelsButtons[countLevels + 1].GetComponent<ButtonsController>().ShowFill();
				canvasController.LevelsButtons[countLevels + 1].GetComponent<ButtonsController>().Fill(Mathf.Round(2f / (14f / 100f)));
			}
			_catsToNewLocation = 6;
			NewCatPopupRegionButton.SetActive(true);
			NewCatPopupRegionButton.transform.GetChild(0).GetComponent<Image>().sprite =
			LocationPopup.GetComponent<PopupLocationController>().LocationSprites[countLevels];
		}
		else
		{
			NewCatPopupRegionButton.SetActive(false);
			canvasController.LevelsButtons[countLevels].GetComponent<ButtonsController>().Fill(Mathf.Round(levelsCount / 7f * 100));
			InfoText.text = string.Format(Localizator.s("needcat"), (7 - levelsCount).ToString());
			InfoText.transform.localPosition = new Vector3(InfoText.transform.localPosition.x, -318.5f, InfoText.transform.position.z);
			_catsToNewLocation = 7 - levelsCount;
		}

		NewCatPopup.gameObject.SetActive(true);

		var catImage = NewCatPopup.transform.GetChild(0).GetChild(1);
		var bubble = NewCatPopup.transform.GetChild(0).GetChild(3);

		var scale = catImage.transform.localScale;
		catImage.GetComponent<Image>().sprite = CatSprites[level];
		bubble.GetComponent<Text>().text = Dordevel.Localizator.s(CatSprites[level].name);

		// The cat image pulses to 1.1 times its scale and back, looping four times in yoyo mode.
		// CloseUnlockedPopup rewinds and kills this sequence.
		_newCatSequence = DOTween.Sequence();
		_newCatSequence.SetLoops(4, LoopType.Yoyo);
		_newCatSequence.Append(catImage.transform.DOScale(new Vector3(
			catImage.transform.localScale.x * 1.1f,
			catImage.transform.localScale.y * 1.1f,
			catImage.transform.localScale.z * 1.1f), 0.4f));
		_newCatSequence.Append(catImage.transform.DOScale(scale, 0.4f));

		var imageCurrent = NewCatPopup.GetComponent<Image>();
		imageCurrent.color = new Color(0f, 0f, 0f, 0f);
		imageCurrent.DOFade(0.85f, 0.85f);
		var rTransform = NewCatPopup.transform.GetChild(0).GetComponent<RectTransform>();
		rTransform.anchoredPosition = new Vector2(0, 700);
		rTransform.DOAnchorPos(new Vector2(0, 116f), 0.5f).SetEase(Ease.OutBack).Play();

		canvasController.Wiki.ReSpawn(level);
		if (level > 3)
		{
			_currentInterstitialCounter++;
			CheckForIntertitial();
		}

		// Runs only for level 500. It shows the sale button or the magnet timer, stores a random
		// offer cat from levels 0 to 4, and updates the offer popup and the cat shop text.
		if (level == 500)
		{
			if (BaseProfile.instance.OfferActive == 1)
			{
				SaleButton.SetActive(true);
			}
			else if (BaseProfile.instance.OfferBuy == 1)
			{
				MagnetoTimer.SetActive(true);
			}
			BaseProfile.instance.maxLevelCat = 5;
			_offerCatLevel = Random.Range(0, 5);
			Debug.Log(_offerCatLevel);
			BaseProfile.instance.offerLevelCat = _offerCatLevel;
			BaseProfile.instance.forceSave();
			OfferPopup.GetComponent<OfferScript>().SetOffer(CatSprites[_offerCatLevel], Dordevel.Localizator.s(CatSprites[_offerCatLevel].name.ToLower()));
			canvasController.CatShopPopup.FillTextFields(_offerCatLevel);
		}
	}
	public void OnButtonComicsClick()
	{
		Black.SetActive(true);
		PlayerPrefs.SetInt("isComicsShown", 0);
		SceneManager.LoadScene("Comics");
	}

	/// <summary>
	/// The rewind puts the cat image back to its starting scale before the pulse is killed. Only a
	/// layer 1 unlock shows the level-6 bubble flying to its button, but the unlock flag is cleared
	/// for any layer.
	/// </summary>
	public void CloseUnlockedPopup()
	{
		Blur.enabled = false;
		ActivateElemsColliders();
		buttonClick.Play();
		_newCatSequence.Rewind(true);
		_newCatSequence.Kill();
		NewCatPopup.gameObject.SetActive(false);
		NewCatPopupRegionButton.SetActive(false);
		if (_unlocklevel)
		{
			if (_unlockLayer == 1)
			{
				BubbleCatController bubbleCat = _bubbleCatStack.Get();
				bubbleCat.ShowAt(GameArea.center, Vector3.one * 0.7f, CatSprites[6],
					canvasController.LevelsButtons[_unlockLayer].transform);
				StartCoroutine(AnimateButtonLevel(1));
			}
			_unlocklevel = false;
		}
		canvasController.ShowLevelsButtons();
	}

	/// <summary>
	/// Spawns a crate above the view at a random x between -2.15 and 1.84. A level of -1 uses
	/// upd4lvl. Visibility always follows the upd4lvl layer, not the level passed in.
	/// </summary>
	private void SpawnCrate(int level = -1, bool isGeneratedAtStart = false)
	{
		_xCrateSpawnPoint = Random.Range(-2.15f, 1.84f);

		var crateGO = Instantiate(SpineCrate, new Vector3(_xCrateSpawnPoint, _yCrateSpawnPoint, -100), Quaternion.identity);
		crateGO.transform.SetParent(ParentToObjects);

		var crate = crateGO.GetComponent<Crate>();
		if (level == -1)
		{
			crate.SetStartState(
				BaseProfile.instance.upd4lvl,
				GetLayerByLevel(BaseProfile.instance.upd4lvl), false, isGeneratedAtStart);
		}
		else
		{
			crate.SetStartState(
				level,
				GetLayerByLevel(level), false, isGeneratedAtStart);
		}

		_crates.Add(crate);

		var notCurrentLayer = CurrLayer != GetLayerByLevel(BaseProfile.instance.upd4lvl);
		if (notCurrentLayer)
		{
			crate.SetSortingOrderLayer("default");
		}
		else
		{
			crate.SetSortingOrderLayer("game");
		}
	}

	/// <summary>
	/// Called when a cat is dropped. Drops during a layer zoom or an ongoing merge are ignored.
	/// </summary>
	public void CheckDroppedCatPosition(Cat cat, int catLevel)
	{
		if (_isTransitionInProcess)
		{
			return;
		}

		if (!isCatsMerging)
		{
			CatMove(cat, catLevel);
		}
	}

	/// <summary>
	/// Merges with the first other cat of the same level found within one unit. The squared
	/// distance 1 equals a distance of 1. Only one merge starts per drop.
	/// </summary>
	private void CatMove(Cat cat, int CatLevel)
	{
		for (var i = 0; i < _cats.Count; i++)
		{
			if (ReferenceEquals(_cats[i], cat))
			{
				continue;
			}

			if (_cats[i].CatLevel == cat.CatLevel)
			{
				var catsDistance = cat.transform.position -
						_cats[i].transform.position;

				if (catsDistance.sqrMagnitude < 1f)
				{
					StartCoroutine(
						MergeCats(cat, _cats[i]));
					break;
				}
			}
		}
	}

	/// <summary>
	/// Moves both cats halfway to their midpoint every 0.04 s until they are about 0.03 units
	/// apart, or until either is destroyed. Both are then removed. Only when both were still there
	/// does a next-level cat spawn at the midpoint, with a chance of a bonus crystal.
	/// </summary>
	IEnumerator MergeCats(Cat cat1, Cat cat2)
	{
		// Cleared at the end, after any tutorial finish, so no drop can start a second merge while
		// this one animates.
		isCatsMerging = true;
		var pos = (cat1.transform.position + cat2.transform.position) / 2;
		cat1.IsStartMerging = true;
		cat2.IsStartMerging = true;
		cat1.SetReady(false);
		cat2.SetReady(false);
		cat1.GetComponent<CircleCollider2D>().enabled = false;
		cat2.GetComponent<CircleCollider2D>().enabled = false;
		while (true)
		{
			if (cat1 == null || cat2 == null)
			{
				break;
			}
			cat1.transform.position = Vector3.Lerp(cat1.transform.position, pos, 0.5f);
			cat2.transform.position = Vector3.Lerp(cat2.transform.position, pos, 0.5f);

			if ((cat1.transform.position - cat2.transform.position).sqrMagnitude < 0.001f)
			{
				break;
			}
			yield return new WaitForSeconds(0.04f);
		}

		if (cat1 != null)
		{
			cat1.Death();
			_cats.Remove(cat1);
		}
		if (cat2 != null)
		{
			cat2.Death();
			_cats.Remove(cat2);
		}

		if (cat1 != null && cat2 != null)
		{
			catBreeding.pitch = GetPitch(cat1.CatLevel + 1);
			catBreeding.Play();
			SpawnCat(pos, cat1.CatLevel + 1, false, true);

			// The threshold is round((level / sprite count + 1) * 10) against a roll of 0-99.
			// Level 0 gives 10%, and higher levels approach but stay below 20%.
			var upgradeChance = Random.Range(0, 100);
			var chance = (float)cat1.CatLevel / CatSprites.Length;
			if (upgradeChance < Mathf.RoundToInt((chance + 1f) * 10))
			{
				BonusCrystall.ShowAt(pos);
				BaseProfile.instance.crystalls += 1;
				BaseProfile.instance.forceSave();
			}
		}

		if (isTutor)
		{
			FinishTutor();
		}
		isCatsMerging = false;
	}

	/// <summary>
	/// Pitch drops a little within each layer. Example: level 11 gives 11 % 6 = 5, so 1 - 5 * 0.05
	/// / 6 ≈ 0.958. Levels 0, 6 and 12 play at 1.0.
	/// </summary>
	public static float GetPitch(int level)
	{
		return 1f - level % 6 * 0.05f / 6f;
	}

	/// <summary>
	/// Whole seconds since BaseDateTime on the local clock. Moving the device clock changes the
	/// elapsed times used for offline coins and crates.
	/// </summary>
	public static long GetCurrentTime()
	{
		var dateTime = DateTime.Now;
		var timeSpan = dateTime - BaseDateTime;
		return (long)timeSpan.TotalSeconds;
	}

	/// <summary>
	/// On regaining focus, after Start has paid the first reward, uncapped offline coins are
	/// credited. On both gaining and losing focus the current coin rate and time are saved.
	/// OnApplicationPause may also credit, but the timestamp update in CalculateOffMoney keeps a
	/// double payout small.
	/// </summary>
	public void OnApplicationFocus(bool focus)
	{
		Debug.Log("OnApplicationFocus " + focus);
		if (focus)
		{
			if (_isRewardCollected)
			{
				CalculateOffMoney(false);
			}
		}

		if (_isRewardCollected)
		{
			BaseProfile.instance.cps = cpsValue;
			BaseProfile.instance.lastTimestamp = GetCurrentTime();
			BaseProfile.instance.forceSave();
		}

		if (focus)
		{
			LocalNotification.CancelAllNotifications();
			LocalNotification.CancelNotification(0);
		}
	}

	public void ShowSettings()
	{
		Blur.enabled = true;
		canvasController.SettingsPopup.gameObject.SetActive(true);
	}

	/// <summary>
	/// Pausing saves the time the app left. Resuming credits uncapped offline coins once the first
	/// reward has been paid.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log("OnApplicationPause " + pauseStatus);
		if (pauseStatus)
		{
			Debug.Log("Setup notifications");

			LocalNotification.CancelNotification(0);
			BaseProfile.instance.lastTimestamp = GetCurrentTime();
			BaseProfile.instance.forceSave();
		}
		else
		{
			LocalNotification.CancelAllNotifications();
			LocalNotification.CancelNotification(0);
			if (_isRewardCollected)
			{
				CalculateOffMoney(false);
			}
		}
	}

	/// <summary>
	/// Compares the cats and crates whose Layer equals this layer with maxObjNum. Example: 10 cats
	/// and 6 crates on the layer make 16, so no more may spawn.
	/// </summary>
	public bool CanCreateCatForLayer(int layer)
	{
		var catsCount = _cats.Count(cat => cat.Layer == layer);
		var crateCount = _crates.Count(crate => crate.Layer == layer);
		return catsCount + crateCount < maxObjNum;
	}

	/// <summary>
	/// Per-frame loop, skipped during a layer zoom. It runs the crate countdown, opens a clicked
	/// crate, then recomputes the coin rate and applies colliders and draw order for cats and
	/// crates.
	/// </summary>
	void Update()
	{
		if (_isTransitionInProcess)
		{
			return;
		}
		var currLayer = GetLayerByLevel(BaseProfile.instance.upd4lvl);
		// The countdown runs only while the crate layer has room and no tutorial runs. When it
		// hits zero a crate spawns and the countdown restarts. A full layer shows the "full"
		// marker instead.
		if (_crateAppearTime > 0 && (CanCreateCatForLayer(currLayer)) && !isTutor)
		{
			_crateAppearTime -= Time.deltaTime;
			FilledCrate.fillAmount = 1f / _crateTimeFull * _crateAppearTime;
		}
		else
		{
			if (CanCreateCatForLayer(currLayer) && !isTutor && !_isTransitionInProcess)
			{
				if (full.activeSelf)
				{
					full.SetActive(false);
				}

				SpawnCrate();
				_crateAppearTime = _crateTimeFull;
			}

			if (!CanCreateCatForLayer(currLayer) && !full.activeSelf)
			{
				full.SetActive(true);
			}
		}

		// Casts through every collider under the pointer and opens the first crate found.
		// Returning here skips the coin rate and sorting updates for this frame.
		if (Input.GetMouseButtonDown(0))
		{
			var clickRaycastHit2D = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),
				Vector2.zero);
			for (var i = 0; i < clickRaycastHit2D.Length; i++)
			{
				//если ткнули в ящик - появляется кот и ящик уничтожается
				if (clickRaycastHit2D[i].collider != null)
				{
					if (clickRaycastHit2D[i].collider.gameObject.CompareTag("crate"))
					{
						OpenCrate(clickRaycastHit2D[i].collider.gameObject.GetComponent<Crate>());
						if (isTutor)
						{
							TutorStep2();
						}
						return;
					}
				}
			}
		}

		// Each cat's coin output is halved with integer division before summing. A cat making 3
		// therefore adds 1.
		cpsValue = 0;
		for (var i = 0; i < _cats.Count; i++)
		{
			cpsValue += _cats[i].GetCoinsGenerating() / 2;
			if (_cats[i].Layer != CurrLayer)
			{
				_cats[i].GetCollider().enabled = false;
			}
			else
			{
				_cats[i].GetCollider().enabled = true;
			}

			// Lower objects draw in front: y 1.5 gives order 18500, and y -2 gives 22000.
			_cats[i].SetSortingOrderId(20000 - Mathf.RoundToInt(_cats[i].transform.position.y * 1000));
		}

		BaseProfile.instance.cps = cpsValue;
		cps.text = string.Format(Localizator.s("c_s"), FormatPrice(cpsValue));
		if (cps.text.Length > 15)
		{
			cps.text = FormatPrice(cpsValue);
		}

		for (var i = 0; i < _crates.Count; i++)
		{
			if (_crates[i].Layer != CurrLayer)
			{
				_crates[i].GetCollider().enabled = false;
			}
			else
			{
				_crates[i].GetCollider().enabled = true;
			}

			_crates[i].SetSortingOrderId(20000 - Mathf.RoundToInt(_crates[i].transform.position.y * 1000));
		}
	}

	/// <summary>
	/// Opening spawns a cat of the crate's level at the crate's position before the crate is
	/// removed. A newly unlocked level can therefore open its popup.
	/// </summary>
	private void OpenCrate(Crate crate)
	{
		boxBreaking.Play();
		SpawnCat(crate.transform.position, crate.Level, false);
		crate.Death();
		_crates.Remove(crate);
	}

	/// <summary>
	/// Reinitializes the cat shop button's skeleton graphic every 12 seconds for as long as this
	/// object lives. Start keeps the handle in _catButtonAnim.
	/// </summary>
	private IEnumerator CatButton()
	{
		while (true)
		{
			canvasController.CatShopButton.GetComponentInChildren<SkeletonGraphic>().Initialize(true);
			yield return new WaitForSeconds(12);
		}
	}
}
