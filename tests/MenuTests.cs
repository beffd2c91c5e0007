/*
 * Checks the example's menuScene from the first launch that the Game base sets up. Each test sends
 * button, key and pref commands through Run. It reads MainMenu statics, PlayerPrefs arrays, sprite
 * names, shown pages, and the printed calls for ads, scene loads, sharing and sign-in. Saved state
 * is written before a "load menuScene", so the reloaded menu starts from it. AssertLevel holds the
 * timer-level rule: a time range set by band and difficulty, and a target that is whole coins per
 * started 10 seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What a player can do in the menu scene, through MainMenu in the example's menuScene.
public class MenuTests : Game
{
	[Fact]
	public void FirstLaunchSavesAndShowsTheStartingState()
	{
		// Read before any Run, since Run clears the log and the startup output would be lost.
		string start = log.ToString();
		// A first launch saves 100 coins and a Total_Hearts key. It unlocks only level 1 of each
		// 20-level array and only mode 1, and leaves Medium, Hard and sound off.
		Assert.Equal("100", Text("coin_text"));
		Assert.Equal("0", Text("heart_text"));
		Assert.Equal(100, PlayerPrefs.GetInt("Total_Coins"));
		Assert.True(PlayerPrefs.HasKey("Total_Hearts"));
		foreach (string key in new[] { "Easy_level_array", "Medium_level_array", "Hard_level_array" })
		{
			bool[] levels = PlayerPrefsX.GetBoolArray(key);
			Assert.Equal(20, levels.Length);
			Assert.Equal(1, levels.Count(unlocked => unlocked));
			Assert.True(levels[0]);
		}
		Assert.Equal("medium_lock", Sprite("btn_Medium").sprite2D.name);
		Assert.Equal("hard_lock", Sprite("btn_Hard").sprite2D.name);
		Assert.Equal(new[] { 1, 0, 0, 0 }, PlayerPrefsX.GetIntArray("ModeArray"));
		Assert.Equal("sound_off", Sprite("btn_Sound").sprite2D.name);
		Assert.True(Shown("homePage"));
		foreach (string page in new[] { "helpPage", "modePage", "EndlessmodePage", "TimermodePage", "mode2Prompt", "PrivacyPolicy_Prompt", "EasyLevels", "exitPrompt" })
			Assert.False(Shown(page));
		Assert.Contains("hideAds(false)", start);
		Assert.Contains("hideplusOneButton(false)", start);
		Assert.True(Shown("collectingCoins"));
	}

	[Fact]
	public void LaterStartKeepsSavedValuesAndUnlocksByTheLevelBefore()
	{
		// Only levels 1 and 10 are set. Hard stays locked until Easy has level 10 unlocked, which
		// unlocks Medium, and Medium has it, which unlocks Hard.
		bool[] tenth = new bool[20];
		tenth[0] = tenth[9] = true;
		PlayerPrefsX.SetBoolArray("Hard_level_array", tenth);
		// Mode array 1,1,0,1 shows modes 2 and 4 unlocked and mode 3 locked.
		PlayerPrefsX.SetIntArray("ModeArray", new[] { 1, 1, 0, 1 });
		Run("pref Total_Coins 5000", "load menuScene");
		Assert.Equal("5000", Text("coin_text"));
		Assert.Equal(tenth, PlayerPrefsX.GetBoolArray("Hard_level_array"));
		Assert.Equal("hard_lock", Sprite("btn_Hard").sprite2D.name);
		Assert.Equal("mode2_unlock", Sprite("mode_2").sprite2D.name);
		Assert.Equal("mode3_lock", Sprite("mode_3").sprite2D.name);
		Assert.Equal("mode4_unlock", Sprite("mode_4").sprite2D.name);

		PlayerPrefsX.SetBoolArray("Easy_level_array", tenth);
		Run("load menuScene");
		Assert.Equal("medium_unlock", Sprite("btn_Medium").sprite2D.name);
		Assert.Equal("hard_lock", Sprite("btn_Hard").sprite2D.name);

		PlayerPrefsX.SetBoolArray("Medium_level_array", tenth);
		Run("load menuScene");
		Assert.Equal("hard_unlock", Sprite("btn_Hard").sprite2D.name);
	}

	[Fact]
	public void PlayOpensTheModePageAndSetsShowTutOnlyIfAbsent()
	{
		// play sets showTut to 1 only when the key is absent; once it is 0, a later play leaves
		// it.
		string output = Run("play");
		Assert.True(Shown("modePage"));
		Assert.False(Shown("homePage"));
		Assert.Equal(1, PlayerPrefs.GetInt("showTut"));
		Assert.Contains("hideplusOneButton(true)", output);

		Run("pref showTut 0", "back", "play");
		Assert.Equal(0, PlayerPrefs.GetInt("showTut"));
	}

	[Fact]
	public void HelpAndBack()
	{
		Run("help");
		Assert.True(Shown("helpPage"));
		Assert.False(Shown("homePage"));
		Run("back");
		Assert.True(Shown("homePage"));
		Assert.False(Shown("helpPage"));

		// Back from a mode prompt stays on the mode page, and cancel then back reaches home.
		Run("play", "mode2", "back");
		Assert.True(Shown("modePage"));
		Run("cancel", "back");
		Assert.True(Shown("homePage"));
		Assert.False(Shown("modePage"));
	}

	[Fact]
	public void EndlessModeOneAsksForTheGarageOnce()
	{
		Run("play", "Endless_mode");
		Assert.True(Shown("EndlessmodePage"));
		Assert.Equal(MainMenu.Mode_Type.Qucik, MainMenu.mode_type);
		// Pressing mode1 twice sets gameMode 1 but prints only one garage load.
		string output = Run("mode1", "mode1");
		Assert.Equal(1, Vehicle2D.gameMode);
		Assert.Single(output.Split('\n'), line => line.Contains("LoadLevel(Scene_Garage)"));
	}

	[Fact]
	public void LockedModesOpenOnePromptAndOwnedModesLoad()
	{
		// mode3 opens its prompt with the 2000-coin price. While it is open, mode2 and mode4 open
		// nothing and load no garage.
		Run("play", "Endless_mode", "mode3");
		Assert.True(Shown("mode3Prompt"));
		Assert.Equal("You need 2000 coins to open this mode.", Text("label_2"));
		Run("mode2", "mode4");
		Assert.False(Shown("mode2Prompt"));
		Assert.False(Shown("mode4Prompt"));
		Assert.DoesNotContain("Scene_Garage", log.ToString());

		PlayerPrefsX.SetIntArray("ModeArray", new[] { 1, 1, 1, 1 });
		Run("load menuScene", "play", "Endless_mode");
		// With all modes owned, mode4 loads the garage and sets gameMode 4.
		Assert.Contains("LoadLevel(Scene_Garage)", Run("mode4"));
		Assert.Equal(4, Vehicle2D.gameMode);
		Assert.False(Shown("mode4Prompt"));
	}

	[Fact]
	public void BuyingAModeTakesItsPriceOnlyWhenCovered()
	{
		// With 100 coins, buyMode3 only adds the shortfall to the label.
		Run("play", "Endless_mode", "mode3", "buyMode3");
		Assert.Equal("You need 2000 coins to open this mode. \n You Have 100 Coins.", Text("label_2"));
		Assert.Equal(100, PlayerPrefs.GetInt("Total_Coins"));
		Assert.Equal(new[] { 1, 0, 0, 0 }, PlayerPrefsX.GetIntArray("ModeArray"));

		// With 2500 coins it takes 2000, leaving 500, marks index 2 owned and loads the garage;
		// the reloaded menu shows mode 3 unlocked.
		string output = Run("pref Total_Coins 2500", "buyMode3");
		Assert.Equal(500, PlayerPrefs.GetInt("Total_Coins"));
		Assert.Equal("500", Text("coin_text"));
		Assert.Equal(new[] { 1, 0, 1, 0 }, PlayerPrefsX.GetIntArray("ModeArray"));
		Assert.Contains("LoadLevel(Scene_Garage)", output);
		Run("cancel");
		Assert.False(Shown("mode3Prompt"));

		Run("load menuScene");
		Assert.Equal("mode3_unlock", Sprite("mode_3").sprite2D.name);
	}

	[Fact]
	public void TimerModeShowsTheLevelGridOfUnlockedDifficulties()
	{
		Run("play", "Timer_mode");
		Assert.True(Shown("TimermodePage"));
		Assert.Equal(MainMenu.Mode_Type.Timer, MainMenu.mode_type);
		// Medium and Hard do nothing while locked.
		Run("Medium_mode", "Hard_mode");
		Assert.True(Shown("TimermodePage"));
		Assert.False(Shown("MediumLevels"));

		// Easy shows level 1 unlocked with its label and level 2 locked without one.
		Run("Easy_mode");
		Assert.True(Shown("EasyLevels"));
		Assert.False(Shown("TimermodePage"));
		Assert.Equal("level_unlock", Sprite("EasyLevels/Level_1").sprite2D.name);
		Assert.True(Shown("EasyLevels/Level_1/level_text"));
		Assert.Equal("level_lock", Sprite("EasyLevels/Level_2").sprite2D.name);
		Assert.False(Shown("EasyLevels/Level_2/level_text"));

		// Setting Medium_Mode to 1 lets the Medium grid open.
		Run("key Escape", "pref Medium_Mode 1", "Medium_mode");
		Assert.True(Shown("MediumLevels"));
	}

	[Fact]
	public void UnlockedLevelSetsTimeAndTargetThenAsksForTheGarage()
	{
		Run("play", "Timer_mode", "Easy_mode");
		// A locked level loads nothing and leaves Mode_Count at 0.
		Assert.DoesNotContain("Scene_Garage", Run("Easy_Level Level_2"));
		Assert.Equal(0, MainMenu.Mode_Count);

		// Level 1 sets Easy_level_no 1, Mode_Count 1, and a time and target in Easy's first band.
		Assert.Contains("LoadLevel(Scene_Garage)", Run("Easy_Level Level_1"));
		Assert.Equal(1, MainMenu.Easy_level_no);
		Assert.Equal(1, MainMenu.Mode_Count);
		AssertLevel(60, 89, 5, 9);
	}

	// Bands of 5 levels, each difficulty with its own times and coins per started 10 s.
	[Fact]
	public void LevelTimesAndTargetsFollowTheBandAndDifficulty()
	{
		// With all 60 levels unlocked, Easy covers 90 to 119 s by level 10, 120 to 149 by 11 and
		// 150 to 179 by 16, at 5 to 9 coins per block. Medium level 1 is 90 to 134 at 10 to 14,
		// and Hard level 20 is 315 to 374 at 15 to 19. Mode_Count is 1, 2 or 3 for the difficulty.
		PlayerPrefsX.SetBoolArray("Easy_level_array", Enumerable.Repeat(true, 20).ToArray());
		PlayerPrefsX.SetBoolArray("Medium_level_array", Enumerable.Repeat(true, 20).ToArray());
		PlayerPrefsX.SetBoolArray("Hard_level_array", Enumerable.Repeat(true, 20).ToArray());
		Run("load menuScene", "play", "Timer_mode", "Easy_mode");
		Run("Easy_Level Level_16");
		AssertLevel(150, 179, 5, 9);
		Run("Easy_Level Level_11");
		AssertLevel(120, 149, 5, 9);
		Run("Easy_Level Level_10");
		AssertLevel(90, 119, 5, 9);
		Run("key Escape", "Medium_mode", "Medium_Level Level_1");
		Assert.Equal(2, MainMenu.Mode_Count);
		AssertLevel(90, 134, 10, 14);
		Run("key Escape", "Hard_mode", "Hard_Level Level_20");
		Assert.Equal(3, MainMenu.Mode_Count);
		Assert.Equal(20, MainMenu.Hard_level_no);
		AssertLevel(315, 374, 15, 19);
	}

	static void AssertLevel(int fromTime, int toTime, int fromCoins, int toCoins)
	{
		Assert.InRange(MainMenu.Level_Time, fromTime, toTime);
		// Started 10 s blocks, by ceiling division: a 95 s level gives (95 + 9) / 10 = 10 blocks,
		// so a target of 70 is 7 coins per block.
		int blocks = (MainMenu.Level_Time + 9) / 10;
		Assert.Equal(0, MainMenu.Level_Target % blocks);
		Assert.InRange(MainMenu.Level_Target / blocks, fromCoins, toCoins);
	}

	[Fact]
	public void SoundOnOffFlipsTheFlagAndTheClickSound()
	{
		// Sound starts off. Toggling sets muzic and _CheckSound to 1, and clicks then print a
		// sound; toggling again sets both to 0 and the clicks go silent.
		Run("soundONOFF");
		Assert.Equal(1, PlayerPrefs.GetInt("muzic"));
		Assert.Equal(1, gamelogic_engine._CheckSound);
		Assert.Equal("sound_on", Sprite("btn_Sound").sprite2D.name);
		Assert.Contains("Sound: button click", Run("help"));

		Run("back", "soundONOFF");
		Assert.Equal(0, PlayerPrefs.GetInt("muzic"));
		Assert.Equal(0, gamelogic_engine._CheckSound);
		Assert.Equal("sound_off", Sprite("btn_Sound").sprite2D.name);
		Assert.DoesNotContain("Sound:", Run("help"));
	}

	[Fact]
	public void SoundStaysAsThePlayerLeftIt()
	{
		// The toggled setting survives a menu reload.
		Run("soundONOFF", "load menuScene");
		Assert.Equal("sound_on", Sprite("btn_Sound").sprite2D.name);
		Assert.Contains("Sound: button click", Run("play"));
	}

	[Fact]
	public void ExpandOpensThenClosesThePalette()
	{
		// expand alternates between the opening and closing animations of the palette and its
		// buttons.
		Run("expand");
		Assert.Equal("Anim_expandPallete", game.Get<Animation>("expand_pallete").played);
		Assert.Equal("Anim_Btn_Winner", game.Get<Animation>("btn_Winner").played);
		Run("expand");
		Assert.Equal("Anim_expandPallete2", game.Get<Animation>("expand_pallete").played);
		Assert.Equal("Anim_Btn_Sound 1", game.Get<Animation>("btn_Sound").played);
	}

	[Fact]
	public void ShareSendsTheLinkWithTheAppId()
	{
		// Share prints a message and a link carrying the app id.
		Assert.Contains("ShareOption( check it out", Run("share"));
		Assert.Contains("friendlink.aspx?id=com.games.apps.main)", log.ToString());
	}

	[Fact]
	public void WinnerSignsInFirstThenShowsTheLeaderboard()
	{
		// The first winner press only signs in, and the second shows the leaderboard.
		string first = Run("winner");
		Assert.Contains("onSignInButtonClicked()", first);
		Assert.DoesNotContain("onShowLeaderboardsRequested", first);
		Assert.Contains("onShowLeaderboardsRequested(YOUR_LEADERBOARD_ID)", Run("winner"));
	}

	[Fact]
	public void PrivacyPolicyOpensAtTheTopAndCloses()
	{
		// The policy prompt opens scrolled to the top and hides home; closing reverses both.
		Run("Policy_Btn");
		Assert.True(Shown("PrivacyPolicy_Prompt"));
		Assert.Equal(0, game.Get<UIScrollBar>("ScrollBar").value);
		Assert.False(Shown("homePage"));
		Run("Policy_Close");
		Assert.False(Shown("PrivacyPolicy_Prompt"));
		Assert.True(Shown("homePage"));
	}

	[Fact]
	public void MoreCoinsAsksForTheStore()
	{
		Assert.Contains("LoadLevel(StoreScene)", Run("moreCoins"));
	}

	[Fact]
	public void BackKeyStepsBackOneScreen()
	{
		// Escape on home opens the exit prompt and hides ads, and a second press restores both.
		Assert.Contains("hideAds(true)", Run("key Escape"));
		Assert.True(Shown("exitPrompt"));
		Assert.False(Shown("homePage"));
		Assert.Contains("hideAds(false)", Run("key Escape"));
		Assert.True(Shown("homePage"));
		Assert.False(Shown("exitPrompt"));

		// From help, the mode page and the policy prompt, Escape goes straight home without the
		// exit prompt.
		foreach (string open in new[] { "help", "play", "Policy_Btn" })
		{
			Run(open, "key Escape");
			Assert.True(Shown("homePage"));
			Assert.False(Shown("exitPrompt"));
		}
		// From the Endless or Timer page, Escape returns to the mode page, and from the Easy grid
		// to the Timer page.
		foreach (string page in new[] { "Endless_mode", "Timer_mode" })
		{
			Run("play", page, "key Escape");
			Assert.True(Shown("modePage"));
			Run("key Escape");
		}
		Run("play", "Timer_mode", "Easy_mode", "key Escape");
		Assert.True(Shown("TimermodePage"));
		Assert.False(Shown("EasyLevels"));
	}

	[Fact]
	public void ExitYesClosesTheActivityAndExitNoReturnsHome()
	{
		Run("key Escape");
		// exit_yes prints exit_Activity and leaves home shown, and exit_no closes the prompt.
		Assert.Contains("exit_Activity()", Run("exit_yes"));
		Assert.True(Shown("homePage"));
		Run("key Escape", "exit_no");
		Assert.True(Shown("homePage"));
		Assert.False(Shown("exitPrompt"));
	}

	[Fact]
	public void RateUsOpensTheStorePageAndRemembersIt()
	{
		// This saves isRated 1, the flag under which the game-over rate prompt stays hidden in
		// GameTests.
		Assert.Contains("OpenURL(market://details?id=com.games.apps.main)", Run("rate_us_btn"));
		Assert.Equal(1, PlayerPrefs.GetInt("isRated"));
	}
}
