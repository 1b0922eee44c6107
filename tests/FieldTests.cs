/*
 * Drives the main scene through TestHost to check the field: crates opening into cats, merges, the
 * magnet, restoring a saved field, a new universe, offline income, timer crates, and two static
 * helpers of GameController. Most tests seed BaseProfile through StartWith, which writes a fresh
 * prefs file before the scene starts, so the scene loads exactly that state. Restart tests pass
 * the same path back to TestHost.Start to reload what the previous run saved. Field state is read
 * from tagged scene objects, and the private CombineLine is reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Dordevel;
using UnityEngine;
using Xunit;

public class FieldTests
{
	/// <summary>
	/// Looked up on every access, not cached, so it finds the controller of whichever scene
	/// TestHost started last.
	/// </summary>
	private static GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();

	// A profile past the tutorial, set up before the main scene starts on it.
	private static string StartWith(Action<BaseProfile> setUp)
	{
		// A random name gives each call its own empty store, so no state carries over between
		// tests or between the two starts of one test.
		var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prefs");
		// The store is opened before the profile is edited and saved before the scene starts,
		// because the scene reads its state from that file.
		PlayerPrefs.Open(path);
		BaseProfile.instance.firstLaunch = 0;
		setUp(BaseProfile.instance);
		PlayerPrefs.Save();
		// The path is returned so a test can quit and start again on the same saved state.
		return TestHost.Start(Scenes.Main, 1, path);
	}

	private static int[] CatLevels()
	{
		// Sorted, so assertions compare the set of levels whatever the scene order; an empty field
		// gives an empty array.
		return GameObject.FindGameObjectsWithTag("cat").Select(c => c.GetComponent<Cat>().CatLevel).OrderBy(l => l).ToArray();
	}

	private static int Crates()
	{
		return GameObject.FindGameObjectsWithTag("crate").Length;
	}

	[Fact]
	public void TutorialCrateOpensAndTheFirstMergeEndsIt()
	{
		// No setup, so the profile is new and the tutorial runs.
		TestHost.Start();
		Assert.True(Game.isTutor);
		TestHost.Run("wait 1", "tap crate 0");
		Assert.Equal(new[] { 0, 0 }, CatLevels());
		Assert.Equal(0, Crates());

		TestHost.Run("drag cat 0 1", "wait 1");
		Assert.Equal(new[] { 1 }, CatLevels());
		Assert.False(Game.isTutor);
		Assert.False(Game.Tutor.activeSelf);
		Assert.True(Game.NewCatPopup.activeSelf);
	}

	[Fact]
	public void CrateOpensIntoItsLevelAndDifferentLevelsDoNotMerge()
	{
		StartWith(p =>
		{
			// SetCatAtGame takes a one-based level and a count, while CatLevel is zero-based:
			// level 1 here reads back as 0, and the crate at level 3 opens into a level-2 cat.
			p.SetCatAtGame(1, 1);
			p.SetCatAtGame(2, 1);
			p.SetCrateAtGame(3, 1);
		});
		TestHost.Run("tap crate 0");
		Assert.Equal(new[] { 0, 1, 2 }, CatLevels());

		// Level 0 dragged onto level 1 leaves both cats in place.
		TestHost.Run("drag cat 0 1", "wait 1");
		Assert.Equal(new[] { 0, 1, 2 }, CatLevels());
	}

	[Fact]
	public void MagnetoMergesTheShownWorldForOneCrystalAndIsFreeWithoutAPair()
	{
		StartWith(p =>
		{
			p.crystalls = 2;
			p.SetCatAtGame(1, 2);
			p.SetCatAtGame(2, 1);
			p.SetCatAtGame(8, 2);
		});
		TestHost.Run("click MagnetoButton", "click MagnetoPopupOK", "wait 4");
		// The two level-0 cats make a level-1 cat, which pairs with the existing one to give level
		// 2; the level-7 pair, though a pair, stays unmerged outside the shown world.
		Assert.Equal(new[] { 2, 7, 7 }, CatLevels());
		Assert.Equal(1, BaseProfile.instance.crystalls);

		// With no pair left on the shown world the second use costs nothing, so crystals stay at
		// 1.
		TestHost.Run("click MagnetoButton", "click MagnetoPopupOK", "wait 4");
		Assert.Equal(new[] { 2, 7, 7 }, CatLevels());
		Assert.Equal(1, BaseProfile.instance.crystalls);
	}

	[Fact]
	public void RestartRestoresTheFieldAndPaysOwedCratesOnce()
	{
		// One saved crate and two owed for 25 s away at the 10 s period.
		var path = StartWith(p =>
		{
			p.catsOpened = 1;
			p.OpenCatsProgress = 10f;
			p.SetCatAtGame(1, 2);
			p.SetCrateAtGame(1, 1);
			p.lastCrateGeneratedTimestamp = GameController.GetCurrentTime() - 25;
		});
		Assert.Equal(2, CatLevels().Length);
		Assert.Equal(3, Crates());

		// Quitting saves the field, and the counts after the restart are unchanged, so the owed
		// crates were not granted again.
		TestHost.Run("quit");
		TestHost.Start(Scenes.Main, 1, path);
		Assert.Equal(2, CatLevels().Length);
		Assert.Equal(3, Crates());
		Assert.Equal("10%", TestHost.Text("ProgressText"));
		Assert.Equal(0.29f, GameObject.Find("Level2Fill").GetComponent<UnityEngine.UI.Image>().fillAmount, 5);

		// One crate becomes a cat and the restart shows 3 cats and 2 crates, so nothing owed was
		// paid a second time.
		TestHost.Run("tap crate 0", "quit");
		TestHost.Start(Scenes.Main, 1, path);
		Assert.Equal(3, CatLevels().Length);
		Assert.Equal(2, Crates());
	}

	[Fact]
	public void NewUniverseNeedsFourUpgradesAndResetsCoinsAndProgress()
	{
		var path = StartWith(p =>
		{
			p.catsOpened = 30;
			p.MaxLevelCatUpgrade = 3;
			p.OpenCatsProgress = 100f;
			p.coins = 500;
			p.crystalls = 5;
		});
		TestHost.Run("click Level5", "wait 2", "click RespawnButton");
		Assert.Equal(Localizator.s("respawn_message_info"), TestHost.Text("PopupText"));

		// Set on the live profile so the next RespawnButton click sees four upgrades.
		BaseProfile.instance.MaxLevelCatUpgrade = 4;
		// The first PopupOK only closes the refusal; the second confirms the respawn.
		TestHost.Run("click PopupOK", "click RespawnButton", "click PopupOK", "wait 1");
		Assert.Equal(0, BaseProfile.instance.coins);
		// Respawning resets coins and raises crystals from 5 to 35.
		Assert.Equal(35, BaseProfile.instance.crystalls);
		Assert.Equal("Universe 1", TestHost.Text("UniverseLevelLabel"));

		TestHost.Run("quit");
		TestHost.Start(Scenes.Main, 1, path);
		Assert.Equal("0%", TestHost.Text("ProgressText"));
	}

	[Fact]
	public void OfflineIncomeIsPaidAndCapped()
	{
		StartWith(p =>
		{
			p.cps = 10;
			p.upd3lvl = 1;
			p.lastTimestamp = GameController.GetCurrentTime() - 100;
		});
		// 10 coins a second for 100 s gives 1000; the range allows for seconds passing between
		// writing the timestamp and the scene reading it.
		Assert.InRange(BaseProfile.instance.coins, 1000, 1020);

		// Three hours away, capped at 120 + 1 × 30 minutes.
		StartWith(p =>
		{
			p.cps = 10;
			p.upd3lvl = 1;
			p.lastTimestamp = GameController.GetCurrentTime() - 3 * 3600;
		});
		// 150 minutes × 60 × 10 = 90000 coins, not the 108000 that three hours would give.
		Assert.Equal(150 * 60 * 10, BaseProfile.instance.coins);
	}

	[Fact]
	public void TimerCratesStopAtSixteenObjectsOnAWorld()
	{
		StartWith(p =>
		{
			p.SetCatAtGame(1, 1);
			p.SetCrateAtGame(1, 13);
		});
		// 35 s at the 10 s period would give three crates, but with one cat and 13 crates only two
		// fit before the world holds 16 objects.
		TestHost.Run("wait 35");
		Assert.Equal(15, Crates());
		Assert.True(Game.full.activeSelf);
		// The generation timestamp still moves to the current time while the world is full.
		Assert.InRange(BaseProfile.instance.lastCrateGeneratedTimestamp, GameController.GetCurrentTime() - 5, GameController.GetCurrentTime());
	}

	[Fact]
	public void CombineLineMergesPairsInRangeOnly()
	{
		TestHost.Start();
		var method = typeof(GameController).GetMethod("CombineLine", BindingFlags.Instance | BindingFlags.NonPublic);
		// The fourth argument is written back by CombineLine, so it is read from the args array
		// after Invoke.
		Func<Dictionary<int, int>, (Dictionary<int, int>, bool)> pass = cats =>
		{
			// 0 and 5 bound the levels that may merge.
			var args = new object[] { cats, 0, 5, false };
			var result = (Dictionary<int, int>)method.Invoke(Game, args);
			return (result, (bool)args[3]);
		};

		var (first, done) = pass(new Dictionary<int, int> { { 2, 5 }, { 5, 3 }, { 7, 2 } });
		Assert.False(done);
		// Level 2 × 5 gives two level-3 cats with one left, level 5 × 3 gives one level-6 cat with
		// one left, and level 7 is out of range; the new level-3 pair waits for the next pass, so
		// one pass moves each cat at most one level.
		Assert.Equal(new Dictionary<int, int> { { 2, 1 }, { 3, 2 }, { 5, 1 }, { 6, 1 }, { 7, 2 } }, first);

		var (second, _) = pass(first);
		// The level-3 pair becomes one level-4 cat and key 3 stays with count 0; level 6 is above
		// the range and is not merged.
		Assert.Equal(new Dictionary<int, int> { { 2, 1 }, { 3, 0 }, { 4, 1 }, { 5, 1 }, { 6, 1 }, { 7, 2 } }, second);

		var (last, stable) = pass(new Dictionary<int, int> { { 1, 1 }, { 6, 2 } });
		// The flag is true only when no pair in range was found; the level-6 pair lies outside the
		// range.
		Assert.True(stable);
		Assert.Equal(new Dictionary<int, int> { { 1, 1 }, { 6, 2 } }, last);
	}

	[Fact]
	public void FormatPriceUsesSuffixesAndGetPitchDropsWithinAWorld()
	{
		// Below 1000 the number prints plainly; above, two decimals and a K, M, B or T suffix, the
		// same for the long and float overloads.
		Assert.Equal("999", GameController.FormatPrice(999L));
		Assert.Equal("1.23K", GameController.FormatPrice(1234L));
		Assert.Equal("1.23M", GameController.FormatPrice(1234567L));
		Assert.Equal("1.50B", GameController.FormatPrice(1500000000L));
		Assert.Equal("2.00T", GameController.FormatPrice(2000000000000L));
		Assert.Equal("500", GameController.FormatPrice(500f));
		Assert.Equal("1.50K", GameController.FormatPrice(1500f));
		Assert.Equal("2.50M", GameController.FormatPrice(2500000f));
		Assert.Equal("3.00B", GameController.FormatPrice(3000000000f));
		Assert.Equal("4.00T", GameController.FormatPrice(4000000000000f));

		// Consistent with the pitch falling 0.05/6 per level within a six-level world: 12 reads as
		// step 0, 5 as step 5, 7 as step 1.
		Assert.Equal(1f, GameController.GetPitch(12));
		Assert.Equal(1f - 5 * 0.05f / 6f, GameController.GetPitch(5), 5);
		Assert.Equal(1f - 0.05f / 6f, GameController.GetPitch(7), 5);
	}
}
