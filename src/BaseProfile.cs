using UnityEngine;

/// <summary>
/// The saved progress: every value reads and writes PlayerPrefs directly, so a new prefs file is a
/// fresh profile (firstLaunch 1). Per-level values use 1-based levels.
/// </summary>
public class BaseProfile
{
	public static readonly BaseProfile instance = new BaseProfile();

	public int sessionsCount { get => PlayerPrefs.GetInt("sessionsCount"); set => PlayerPrefs.SetInt("sessionsCount", value); }
	public int firstLaunch { get => PlayerPrefs.GetInt("firstLaunch", 1); set => PlayerPrefs.SetInt("firstLaunch", value); }
	public float playerAppStartVersion { get => PlayerPrefs.GetFloat("playerAppStartVersion"); set => PlayerPrefs.SetFloat("playerAppStartVersion", value); }
	public long coins { get => GetLong("coins"); set => SetLong("coins", value); }
	public int crystalls { get => PlayerPrefs.GetInt("crystalls"); set => PlayerPrefs.SetInt("crystalls", value); }
	public int cps { get => PlayerPrefs.GetInt("cps"); set => PlayerPrefs.SetInt("cps", value); }
	public long lastTimestamp { get => GetLong("lastTimestamp"); set => SetLong("lastTimestamp", value); }
	public long lastCrateGeneratedTimestamp { get => GetLong("lastCrateGeneratedTimestamp"); set => SetLong("lastCrateGeneratedTimestamp", value); }
	public int catsOpened { get => PlayerPrefs.GetInt("catsOpened"); set => PlayerPrefs.SetInt("catsOpened", value); }
	public int isTransitionOpen { get => PlayerPrefs.GetInt("isTransitionOpen"); set => PlayerPrefs.SetInt("isTransitionOpen", value); }
	public int MaxLevelCatUpgrade { get => PlayerPrefs.GetInt("MaxLevelCatUpgrade"); set => PlayerPrefs.SetInt("MaxLevelCatUpgrade", value); }
	public int UniverseLevel { get => PlayerPrefs.GetInt("UniverseLevel"); set => PlayerPrefs.SetInt("UniverseLevel", value); }
	public float OpenCatsProgress { get => PlayerPrefs.GetFloat("OpenCatsProgress"); set => PlayerPrefs.SetFloat("OpenCatsProgress", value); }
	public int upd1lvl { get => PlayerPrefs.GetInt("upd1lvl"); set => PlayerPrefs.SetInt("upd1lvl", value); }
	public int upd3lvl { get => PlayerPrefs.GetInt("upd3lvl"); set => PlayerPrefs.SetInt("upd3lvl", value); }
	public int upd4lvl { get => PlayerPrefs.GetInt("upd4lvl"); set => PlayerPrefs.SetInt("upd4lvl", value); }
	public int maxLevelCat { get => PlayerPrefs.GetInt("maxLevelCat"); set => PlayerPrefs.SetInt("maxLevelCat", value); }
	public int offerLevelCat { get => PlayerPrefs.GetInt("offerLevelCat"); set => PlayerPrefs.SetInt("offerLevelCat", value); }
	public int OfferActive { get => PlayerPrefs.GetInt("OfferActive"); set => PlayerPrefs.SetInt("OfferActive", value); }
	public int OfferBuy { get => PlayerPrefs.GetInt("OfferBuy"); set => PlayerPrefs.SetInt("OfferBuy", value); }

	public void forceSave()
	{
		PlayerPrefs.Save();
	}

	public int GetCatAtGame(int level)
	{
		return PlayerPrefs.GetInt("catAtGame" + level);
	}

	public void SetCatAtGame(int level, int count)
	{
		PlayerPrefs.SetInt("catAtGame" + level, count);
	}

	public int GetCrateAtGame(int level)
	{
		return PlayerPrefs.GetInt("crateAtGame" + level);
	}

	public void SetCrateAtGame(int level, int count)
	{
		PlayerPrefs.SetInt("crateAtGame" + level, count);
	}

	public int GetCatPurchased(int level)
	{
		return PlayerPrefs.GetInt("catPurchased" + level);
	}

	public void SetCatPurchased(int level, int count)
	{
		PlayerPrefs.SetInt("catPurchased" + level, count);
	}

	/// <summary>
	/// catsOpened (0-based) becomes at least the highest level with a saved creature.
	/// </summary>
	public void CheckProgress()
	{
		for (var level = 25; level > catsOpened + 1; level--)
		{
			if (GetCatAtGame(level) > 0)
			{
				catsOpened = level - 1;
				return;
			}
		}
	}

	private static long GetLong(string key)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key, "0"), out value) ? value : 0;
	}

	private static void SetLong(string key, long value)
	{
		PlayerPrefs.SetString(key, value.ToString());
	}
}
