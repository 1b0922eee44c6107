using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene's canvas: the menu buttons, the world buttons and the popups GameController opens.
/// </summary>
public class UICanvasController : MonoBehaviour
{
	public WikiController Wiki;
	public UpgradeShopController UpgradeShopPopup;
	public CatShopController CatShopPopup;
	public GameObject CrystalShopPopup;
	public GameObject SettingsPopup;
	public GameObject MultiplierIcon;
	public GameObject[] LevelsButtons = new GameObject[5];
	public Image[] LevelsButtonsImages = new Image[4];
	public Color AlphaColor = new Color(1f, 1f, 1f, 0.5f);
	public Color NormalColor = Color.white;
	public Transform LevelButtonGlow;
	public Button CrystalShopButton;
	public Button CatShopButton;
	// Indexed by UIButtons.
	public GameObject[] Buttons = new GameObject[7];

	public void SetButtonVisible(UIButtons button, bool visible)
	{
		Buttons[(int)button].SetActive(visible);
	}

	public void SetButtonEnabled(UIButtons button, bool enabled)
	{
		Buttons[(int)button].GetComponent<Button>().enabled = enabled;
	}

	/// <summary>
	/// Shows the buttons of the opened worlds and of the next one, locks those past the highest
	/// opened world, fills the next one's button toward it, and returns how many more creature
	/// levels open the next world.
	/// </summary>
	public int ShowLevelsButtons()
	{
		var catsOpened = BaseProfile.instance.catsOpened;
		var openedWorld = catsOpened / 6;
		for (var i = 0; i < LevelsButtons.Length; i++)
		{
			LevelsButtons[i].SetActive(i <= openedWorld + 1);
			var levelButton = LevelsButtons[i].GetComponent<ButtonsController>();
			levelButton.LockState = i > openedWorld;
			// The fills as the unlock popup of the creature catsOpened leaves them.
			if (i <= openedWorld)
			{
				levelButton.HideFill();
			}
			else if (i == openedWorld + 1)
			{
				levelButton.ShowFill();
				levelButton.Fill(Mathf.Round((catsOpened % 6 + 1) / 7f * 100));
			}
		}
		return 6 * (openedWorld + 1) - catsOpened;
	}
}
