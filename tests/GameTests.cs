/*
 * Drives the example's gameScene through the Game base class. Each test reaches the scene by menu
 * commands or saved prefs, then sends input, frame and state commands through Run. It checks
 * Vehicle2D statics, component fields, PlayerPrefs, shown objects and printed output. Endless and
 * Timer are the two entry helpers; any prefs passed to them are written after the menu choice and
 * before gameScene loads. Car and Wheels look BigFoot up again on every access, so they follow a
 * reloaded scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What a player can do in the game scene, through Vehicle2D in the example's gameScene.
public class GameTests : Game
{
	/// <summary>
	/// This is a fresh lookup on each read rather than a cached field, so after "load gameScene",
	/// "reStart" or "NextLevel" it returns whatever BigFoot the current scene holds.
	/// </summary>
	Vehicle2D Car { get { return game.Get<Vehicle2D>("BigFoot"); } }
	/// <summary>
	/// The tests read Wheels[0] for drive torque and angular limits, and Wheels[1] for grip and
	/// braking.
	/// </summary>
	Vehicle2DWheel[] Wheels { get { return game.Get<Vehicle2DParts>("BigFoot").wheels; } }

	// Endless mode from the menu, past the tutorial.
	void Endless(int mode, params string[] prefs)
	{
		// Marking all four modes owned lets any mode number reach the scene instead of a purchase
		// prompt. The menuScene reload makes the menu read the array and the showTut 0 just
		// written.
		PlayerPrefsX.SetIntArray("ModeArray", new[] { 1, 1, 1, 1 });
		Run("pref showTut 0", "load menuScene", "play", "Endless_mode", "mode" + mode);
		// These prefs are written after the mode is chosen and before gameScene loads, so the
		// scene starts from them.
		Run(prefs);
		Run("load gameScene");
	}

	/// <summary>
	/// Always enters Easy level 1, which a first launch leaves unlocked. Unlike Endless, it starts
	/// from the menu the base constructor loaded, without reloading it.
	/// </summary>
	void Timer(params string[] prefs)
	{
		Run("pref showTut 0", "play", "Timer_mode", "Easy_mode", "Easy_Level Level_1");
		Run(prefs);
		Run("load gameScene");
	}

	/// <summary>
	/// Reads the shared material asset itself, so a test can see what the scene wrote to it rather
	/// than to one renderer.
	/// </summary>
	static Material Material(string name)
	{
		return (Material)Resources.Load("Materials/" + name);
	}

	[Fact]
	public void EndlessStartReadsTheSavedSetup()
	{
		// With currentTexture 1 and currentTire 2, the body and tyres use carBody_Mode2 and
		// carTyres_Mode3, one above each pref. Mode 1 gives the green hill and forest tree with no
		// weather particles.
		Endless(1, "pref Total_Hearts 3", "pref totalBoost 4", "pref currentTexture 1", "pref currentTire 2");
		// Run coins count from zero, apart from the saved Total_Coins.
		Assert.Equal("0", Text("lbl_coins"));
		Assert.Equal("3", Text("lbl_heart"));
		Assert.Equal("4", Text("GamePlay/Label"));
		foreach (string page in new[] { "gameOverPage", "replayPage", "BuyBoostPrompt", "BuyHeartPrompt", "Panel - SubmitBoard", "levelComplete", "levelFailed", "briefing_prompt", "tutParent", "timer" })
			Assert.False(Shown(page));
		// The boost meter starts empty and health starts full.
		Assert.Equal(0, Sprite("BoostMeter").fillAmount);
		Assert.Equal(1, Sprite("HealthMeter").fillAmount);
		Assert.Equal("carBody_Mode2", game.Get<Renderer>("bug").sharedMaterial.GetTexture("_MainTex").name);
		Assert.Equal("carTyres_Mode3", game.Get<Renderer>("wh1").sharedMaterial.GetTexture("_MainTex").name);
		Assert.Equal("hil_green", Material("Backgrounds").GetTexture("_MainTex").name);
		Assert.Equal("tree2_forest", Material("Tree 2").GetTexture("_MainTex").name);
		Assert.Equal(212f / 255f, Material("Grass").GetColor("_Color").g);
		Assert.Equal(3, Material("Rocks").GetTextureScale("_MainTex").x);
		Assert.False(Shown("Particle_Snow"));
		Assert.False(Shown("Particle_Mars"));
		Assert.Equal(Vehicle2D.PLAY, Vehicle2D.gamestate);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(0, 50, 0.4f, 30, 2, 0.006f)]
	[InlineData(1, 80, 0.8f, 33, 4, 0.005f)]
	[InlineData(2, 110, 1.2f, 36, 6, 0.004f)]
	[InlineData(3, 150, 1.6f, 40, 8, 0.002f)]
	public void UpgradesSetTheSpeedTierAndBoostDrain(int level, float torque, float grip, float wheelLimit, float bodyLimit, float drain)
	{
		// One upgrade level feeds both currentSpeed and currentBoostValue. For example, level 2
		// expects torque 110, grip 1.2 on the wheel and the forward collider's friction, angular
		// limits 36 and 6, and drain 0.004. Grip rises by 0.4 per level, while drain falls as the
		// level rises.
		Endless(1, "pref currentSpeed " + level, "pref currentBoostValue " + level);
		Run("hold RightArrow", "frames 1");
		Assert.Equal(torque, Car.currentTorgue);
		Assert.Equal(grip, Wheels[1].tenacity);
		Assert.Equal(grip, game.Get<Collider>("Forward Wheel").material.staticFriction);
		Assert.Equal(wheelLimit, Wheels[0].physics.maxAngularVelocity);
		Assert.Equal(bodyLimit, Car.physics.maxAngularVelocity);
		Assert.Equal(drain, Vehicle2D.boostValue);
	}

	[Theory]
	[InlineData(2, "hil_desert", 2, false, false)]
	[InlineData(3, "Hil_ice", 1, true, false)]
	[InlineData(4, "HI_mars", 1, false, true)]
	public void EachModeHasItsTheme(int mode, string hill, float rockScale, bool snow, bool mars)
	{
		// Modes 2 to 4 change the hill texture and rock tiling. Mode 3 shows snow, mode 4 shows
		// Mars particles, and mode 2 shows neither.
		Endless(mode);
		Assert.Equal(hill, Material("Backgrounds").GetTexture("_MainTex").name);
		Assert.Equal(rockScale, Material("Rocks").GetTextureScale("_MainTex").y);
		Assert.Equal(snow, Shown("Particle_Snow"));
		Assert.Equal(mars, Shown("Particle_Mars"));
		GameObject particle = game.Obj(snow ? "Particle_Snow" : "Particle_Mars");
		// Mode 2 has no particle effect, so only the shown-state checks above apply to it.
		if (!snow && !mars) return;
		Assert.Same(Material(snow ? "snow" : "mars"), particle.GetComponent<Renderer>().material);
		// Snow uses gravity modifier 2 and Mars dust uses 2.5.
		Assert.Equal(snow ? 2f : 2.5f, particle.GetComponent<ParticleSystem>().gravityModifier);
		Assert.True(particle.GetComponent<ParticleSystem>().enableEmission);
	}

	[Fact]
	public void TutorialStepsThroughItsPagesThenPlays()
	{
		// Fresh prefs leave the tutorial on. It opens on page 1 with time stopped and no back
		// button, and showTut is already 0 when it appears.
		Run("play", "Endless_mode", "mode1", "load gameScene");
		Assert.True(Shown("tut_1"));
		Assert.False(Shown("buttonBack"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("showTut"));
		// Six Next clicks end on page 6, where the Next button is hidden.
		Run("Clicked_Next", "Clicked_Next", "Clicked_Next", "Clicked_Next", "Clicked_Next", "Clicked_Next");
		Assert.True(Shown("tut_6"));
		Assert.False(Shown("buttonNxt"));
		Run("Clicked_Back");
		Assert.True(Shown("tut_5"));
		Assert.False(Shown("tut_6"));
		Assert.True(Shown("buttonNxt"));
		// Play closes the tutorial and restarts time; the reload afterwards shows it stays off.
		Run("Clicked_Play");
		Assert.False(Shown("tutParent"));
		Assert.Equal(1, Time.timeScale);

		Run("load gameScene");
		Assert.False(Shown("tutParent"));
	}

	[Fact]
	public void SkippingTheTutorialPlaysOrOpensTheBriefing()
	{
		// Set directly, since this first load goes to gameScene without the menu path.
		PlayerPrefs.SetInt("showTut", 1);
		// In endless play, Skip starts play at once.
		Run("load gameScene", "Clicked_Skip");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("briefing_prompt"));

		Run("pref showTut 1", "load menuScene", "play", "Timer_mode", "Easy_mode", "Easy_Level Level_1", "load gameScene");
		Assert.False(Shown("briefing_prompt"));
		// In a timer level, Skip hides the tutorial and opens the briefing with time still
		// stopped; the briefing was not shown while the tutorial was up.
		Run("Clicked_Skip");
		Assert.False(Shown("tutParent"));
		Assert.True(Shown("briefing_prompt"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void DrivingTurnsTheWheelsAndBrakingLocksThem()
	{
		// Speed tier 1 gives torque 80. The drive wheel receives -80 on z, the body -20, a quarter
		// of it, and the camera sits at (3, 1, 0).
		Endless(1, "pref currentSpeed 1");
		Run("hold RightArrow", "frames 2");
		Assert.Equal(80, Car.currentTorgue);
		Assert.Equal(-80, Wheels[0].physics.addedTorque.z);
		Assert.Equal(-20, Car.physics.addedTorque.z);
		Assert.Equal(new Vector3(3, 1, 0).ToString(), game.Obj("Main Camera").transform.position.ToString());

		// The wheel is spun before braking. While Space is held, its added torque stays at the
		// first braked frame's value and its spin is held at zero. After release, two frames add
		// another -80.
		Wheels[1].physics.angularVelocity = new Vector3(0, 0, -9);
		Run("hold Space", "frames 1");
		float held = Wheels[1].physics.addedTorque.z;
		Run("frames 3");
		Assert.Equal(held, Wheels[1].physics.addedTorque.z);
		Assert.Equal(0, Wheels[1].physics.angularVelocity.z);
		Run("release Space", "frames 2");
		Assert.Equal(held - 80, Wheels[1].physics.addedTorque.z);

		// The left arrow gives the same torque with the opposite sign.
		Run("release RightArrow", "hold LeftArrow", "frames 1");
		Assert.Equal(-80, Car.currentTorgue);
	}

	[Fact]
	public void DistanceCountsOnlyAheadOfTheBackBlocker()
	{
		Endless(1);
		// At velocity 5 for 50 frames, distance lands between 4.9 and 5.01, and the score is its
		// whole part. The back blocker trails the car by 12 on x.
		Run("velocity 5", "frames 50");
		Assert.InRange(Car.distance, 4.9f, 5.01f);
		Assert.Equal(Vehicle2D.score, (int)Car.distance);
		Assert.Equal(Car.transform.position.x - 12, game.Obj("backBlocker").transform.position.x, 3);
		// The log holds everything printed since this test's last Run, including the camera
		// position.
		Assert.Contains("camera: (8", log.ToString());

		float distance = Car.distance;
		// Twenty frames back and nineteen forward leave the car one frame short of its earlier
		// furthest point, so distance does not grow.
		Run("velocity -5", "frames 20", "velocity 5", "frames 19");
		Assert.Equal(distance, Car.distance);
	}

	[Fact]
	public void CrashOnTheGroundEndsTheRun()
	{
		// Signs in through the activity before the run; the score submission is then expected in
		// the game-over output.
		MainPanelActivity().onSignInButtonClicked();
		Endless(1);
		// Rolled to 180 on the ground, the car crashes. Two smoke trails appear at once. The body
		// is still shown 98 frames later, and by frame 101 it is hidden along with the wheels and
		// trails, with the explosion shown.
		Run("velocity 5", "frames 100", "velocity 0", "roll 180", "ground on", "frames 1");
		// Coins set after the crash still count: the starting 100 plus 7 gives the 107 saved at
		// game over.
		Car.level_coin = 7;
		int score = Vehicle2D.score;
		Assert.True(score > 0);
		Assert.Equal(2, PlayerLoop.objects.Count(go => go.name == "CFX_SmokeTrail(Clone)"));
		Run("frames 98");
		Assert.True(Shown("Graphics"));
		Run("frames 3");
		Assert.False(Shown("Graphics"));
		Assert.False(Shown("Forward Wheel"));
		Assert.Equal(0, PlayerLoop.objects.Count(go => go.name == "CFX_SmokeTrail(Clone)"));
		Assert.True(Shown("CFX_Explosion+Text(Clone)"));
		Assert.False(Shown("gameOverPage"));
		string output = Run("frames 60");
		Assert.True(Shown("gameOverPage"));
		// A fresh launch has no old best, so any positive score becomes the new Old_Score.
		Assert.Equal(score, PlayerPrefs.GetInt("Old_Score"));
		Assert.Contains("submitScoreOnGBoard(" + score + ", Best Score)", output);
		Assert.Equal(107, PlayerPrefs.GetInt("Total_Coins"));
		// The first game over sets the full-ad counter to 1 and shows the rate prompt, since
		// isRated is unset.
		Assert.Equal(1, gamelogic_engine.show_fulladscounter);
		Assert.True(Shown("ratePrompt"));
		Run("frames 1");
		Assert.Equal(0, Time.timeScale);
		Run("endGame");
		// endGame after game over keeps the total at 107, so the run's coins are not added twice.
		Assert.Equal(107, PlayerPrefs.GetInt("Total_Coins"));
	}

	[Fact]
	public void NoCrashInTheAirAndNoNewBestBelowTheOldOne()
	{
		// With the old best at 50 and isRated 1, being upside down in the air or at 150 degrees on
		// the ground keeps the run playing.
		Endless(1, "pref Old_Score 50", "pref isRated 1");
		Run("roll 180", "ground off", "frames 200");
		Assert.Equal(Vehicle2D.PLAY, Vehicle2D.gamestate);
		Run("roll 150", "ground on", "frames 200");
		Assert.Equal(Vehicle2D.PLAY, Vehicle2D.gamestate);

		// A health drain then ends the run. The best stays 50, no rate prompt appears and nothing
		// about isLogin is printed.
		string output = Run("health 0.05", "frames 200");
		Assert.True(Shown("gameOverPage"));
		Assert.False(Shown("ratePrompt"));
		Assert.Equal(50, PlayerPrefs.GetInt("Old_Score"));
		Assert.DoesNotContain("isLogin", output);
	}

	[Fact]
	public void CrashInATimerLevelFailsIt()
	{
		// Running out of health in a timer level ends in levelFailed instead of the game-over
		// page.
		Timer();
		Run("Play_Btn", "health 0", "frames 200");
		Assert.True(Shown("levelFailed"));
		Assert.False(Shown("gameOverPage"));
	}

	static com.games.apps.main.MainPanelActivity MainPanelActivity()
	{
		// The static ctx instance; the crash test signs in through it.
		return com.games.apps.main.MainPanelActivity.ctx;
	}

	[Fact]
	public void PauseButtonPausesAndResumes()
	{
		Endless(1);
		// pauseGame toggles: the first call stops time and shows the pause sprite, and the second
		// resumes.
		Run("pauseGame");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("pause", Sprite("btn_Pause").sprite2D.name);
		Run("pauseGame");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("play", Sprite("btn_Pause").sprite2D.name);

		// An application pause also stops time, and the next pauseGame resumes from it.
		Run("OnApplicationPause");
		Assert.Equal(0, Time.timeScale);
		Run("pauseGame");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseHoldsTheTimerAndTheCrash()
	{
		Timer();
		Run("Play_Btn", "frames 100");
		// The clock text freezes while paused.
		string time = Text("time_text");
		Run("pauseGame", "frames 200");
		Assert.Equal(time, Text("time_text"));

		// Health 0 starts a crash. After OnApplicationFocus, the body is still shown 500 frames
		// later; only after pauseGame and 200 more frames is it hidden.
		Run("pauseGame", "health 0", "frames 2", "OnApplicationFocus", "frames 500");
		Assert.True(Shown("Graphics"));
		Run("pauseGame", "frames 200");
		Assert.False(Shown("Graphics"));
	}

	[Fact]
	public void BackKeyOpensTheReplayPageOnlyOverPlay()
	{
		Endless(1);
		// Escape during play opens the replay page and pauses, and pauseGame then does not leave
		// the pause state.
		Run("key Escape");
		Assert.True(Shown("replayPage"));
		Assert.Equal(Vehicle2D.PAUSE, Vehicle2D.gamestate);
		Run("pauseGame");
		Assert.Equal(Vehicle2D.PAUSE, Vehicle2D.gamestate);
		// With the boost prompt open, Escape leaves it up and opens no replay page.
		Run("continueGame", "buyBoost", "key Escape");
		Assert.True(Shown("BuyBoostPrompt"));
		Assert.False(Shown("replayPage"));
	}

	[Fact]
	public void BoostUsesABoosterAndDrainsBackToTheTier()
	{
		Endless(1, "pref totalBoost 2");
		// With 2 boosters, buyBoost spends one and fills the meter; a second buyBoost while full
		// spends nothing.
		Run("buyBoost");
		Assert.Equal(1, PlayerPrefs.GetInt("totalBoost"));
		Assert.Equal("1", Text("GamePlay/Label"));
		Assert.Equal(1, Sprite("BoostMeter").fillAmount);
		Run("buyBoost");
		Assert.Equal(1, PlayerPrefs.GetInt("totalBoost"));

		// boostUp raises torque to 200, grip to 3 and the angular limits to 50 and 12.
		Run("boostUp", "hold RightArrow", "frames 1");
		Assert.True(Shown("BigFoot/CFX_LightWall(Clone)"));
		Assert.Equal(0.4f, game.Get<ParticleSystem>("CFX_LightWall(Clone)").startSize);
		Assert.Equal("boost_on", Sprite("btn_boost").sprite2D.name);
		Assert.Equal(200, Car.currentTorgue);
		Assert.Equal(3, Wheels[0].tenacity);
		Assert.Equal(50, Wheels[0].physics.maxAngularVelocity);
		Assert.Equal(12, Car.physics.maxAngularVelocity);

		// The meter lasts past 163 frames and is empty 3 frames later. Torque and grip then fall
		// back to 50 and 0.4, the speed-tier-0 row of the upgrade table.
		Run("frames 163");
		Assert.Equal(200, Car.currentTorgue);
		Run("frames 3");
		Assert.Equal(0, Sprite("BoostMeter").fillAmount);
		Assert.Equal(50, Car.currentTorgue);
		Assert.Equal(0.4f, Wheels[0].tenacity);
		Assert.Equal("boost_off", Sprite("btn_boost").sprite2D.name);
	}

	[Fact]
	public void BoostWithoutBoostersOpensTheBoostPage()
	{
		Endless(1);
		// With no boosters, boostUp makes no effect, and buyBoost opens the buy prompt with time
		// stopped. continueFromBuy closes it and restarts time.
		Run("boostUp");
		Assert.Null(game.Obj("CFX_LightWall(Clone)"));
		Run("buyBoost");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("BuyBoostPrompt"));
		Assert.Equal(" You have 0 Booster Left, Get Booster", Text("label_BoostCoins"));
		Assert.True(StoreManagerScript.isOnceUpdateValue);
		Run("continueFromBuy");
		Assert.False(Shown("BuyBoostPrompt"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ReviveCostsTwoHearts()
	{
		Endless(1);
		Car.level_coin = 4;
		// The crash banks the 4 run coins as 104. saveYes with no hearts opens the heart prompt
		// instead of the game-over page.
		Run("velocity 5", "frames 50", "velocity 0", "roll 200", "ground on", "frames 170");
		Assert.Equal(104, PlayerPrefs.GetInt("Total_Coins"));
		Run("saveYes");
		Assert.True(Shown("BuyHeartPrompt"));
		Assert.False(Shown("gameOverPage"));

		float x = Car.transform.position.x;
		// With 3 hearts, saveYes spends 2 and refills health. The car is placed 0.5 further on x,
		// at height 1 and upright, with time running.
		Run("pref Total_Hearts 3", "health 0.5", "saveYes");
		Assert.Equal(1, PlayerPrefs.GetInt("Total_Hearts"));
		Assert.Equal(1, Sprite("HealthMeter").fillAmount);
		Assert.True(Shown("Graphics"));
		Assert.Equal(x + 0.5f, Car.transform.position.x, 3);
		Assert.Equal(1, Car.transform.position.y);
		Assert.Equal(0, Car.transform.eulerAngles.z);
		Assert.Equal(1, Time.timeScale);
		Run("frames 300");
		Assert.False(Shown("gameOverPage"));
		Car.level_coin = 6;
		Run("health 0", "frames 200");
		Assert.True(Shown("gameOverPage"));
		// The second game over saves 106, which is 100 plus the 6 set before it, not 104 plus 6.
		Assert.Equal(106, PlayerPrefs.GetInt("Total_Coins"));
	}

	[Fact]
	public void AfterBuyUsesTheBoosterOrRevivesFromTheHeartPage()
	{
		Endless(1);
		// From the boost prompt, AfterBuy spends a booster, fills the meter, closes the prompt and
		// sets isBoostUp. A second call sets isBoostUp again without spending.
		Run("buyBoost", "pref totalBoost 2", "AfterBuy");
		Assert.Equal(1, PlayerPrefs.GetInt("totalBoost"));
		Assert.Equal(1, Sprite("BoostMeter").fillAmount);
		Assert.False(Shown("BuyBoostPrompt"));
		Assert.True(Vehicle2D.isBoostUp);
		Vehicle2D.isBoostUp = false;
		Run("AfterBuy");
		Assert.Equal(1, PlayerPrefs.GetInt("totalBoost"));
		Assert.True(Vehicle2D.isBoostUp);

		Run("roll 180", "ground on", "frames 170", "saveYes");
		// From the heart prompt with 2 hearts, AfterBuy spends both and revives with time running.
		Run("pref Total_Hearts 2", "AfterBuy");
		Assert.False(Shown("BuyHeartPrompt"));
		Assert.Equal(0, PlayerPrefs.GetInt("Total_Hearts"));
		Assert.True(Shown("Graphics"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void AfterARunContinueRestartOrEnd()
	{
		Endless(1);
		// Escape then continueGame closes the replay page and resumes play.
		Run("key Escape", "continueGame");
		Assert.False(Shown("replayPage"));
		Assert.Equal(1, Time.timeScale);

		Car.distance = 3;
		// reStart and reStart1 both reload gameScene, and distance is back at zero.
		Assert.Contains("-- gameScene --", Run("reStart"));
		Assert.Equal(0, Car.distance);
		Assert.Contains("-- gameScene --", Run("reStart1"));

		Car.level_coin = 5;
		// endGame returns to the menu and adds the run's 5 coins to the 100.
		Assert.Contains("-- menuScene --", Run("endGame"));
		Assert.Equal(105, PlayerPrefs.GetInt("Total_Coins"));
		Assert.Equal("105", Text("coin_text"));
	}

	[Fact]
	public void TimerLevelBriefsThenCountsDownToFailure()
	{
		Timer();
		Assert.True(Shown("briefing_prompt"));
		// The briefing shows Level_Time as mm:ss and the target, with time stopped.
		Assert.Equal(string.Format("{0:00}:{1:00}", MainMenu.Level_Time / 60, MainMenu.Level_Time % 60), Text("brief_time"));
		Assert.Equal(MainMenu.Level_Target.ToString(), Text("brief_target"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, Vehicle2D.gameMode);

		// With Level_Time forced to 90, Play shows 01:29 at once and 01:28 after 50 frames. After
		// 4400 more frames the clock reads 00:00 without a failure, and 60 more frames fail the
		// level.
		MainMenu.Level_Time = 90;
		Run("load gameScene", "Play_Btn");
		Assert.Equal("01:29", Text("time_text"));
		Run("frames 50");
		Assert.Equal("01:28", Text("time_text"));
		Run("frames 4400");
		Assert.False(Shown("levelFailed"));
		Assert.Equal("00:00", Text("time_text"));
		Run("frames 60");
		Assert.True(Shown("levelFailed"));
	}

	[Fact]
	public void TimerLevelThemeIsAnUnlockedMode()
	{
		// Modes 1 and 3 are owned here, and the check only bounds the chosen gameMode to 1 or 2.
		PlayerPrefsX.SetIntArray("ModeArray", new[] { 1, 0, 1, 0 });
		Timer();
		Assert.InRange(Vehicle2D.gameMode, 1, 2);
	}

	[Fact]
	public void CompletedLevelUnlocksTheNextAndMovesOn()
	{
		Timer();
		// LevelComplete unlocks Easy level 2, at index 1, and freezes the clock.
		Run("Play_Btn", "LevelComplete");
		Assert.True(Shown("levelComplete"));
		Assert.True(PlayerPrefsX.GetBoolArray("Easy_level_array")[1]);
		string time = Text("time_text");
		Run("frames 100");
		Assert.Equal(time, Text("time_text"));

		// Zeroed so a fresh value is visible. NextLevel reloads on level 2 with a time in the 60
		// to 89 band and opens the briefing.
		MainMenu.Level_Time = 0;
		Assert.Contains("-- gameScene --", Run("NextLevel"));
		Assert.Equal(2, MainMenu.Easy_level_no);
		Assert.InRange(MainMenu.Level_Time, 60, 89);
		Assert.True(Shown("briefing_prompt"));
	}

	[Fact]
	public void VehicleSettingsReadAndWriteItsParts()
	{
		// mass, drag and angularDrag are written through the vehicle and read back, and
		// centerOfMass is kept as the COM child's local position.
		Endless(1);
		Vehicle2D car = Car;
		car.mass = 3;
		car.drag = 0.5f;
		car.angularDrag = 0.7f;
		Assert.Equal(3, car.physics.mass);
		Assert.Equal(0.5f, car.rigidbody.drag);
		Assert.Equal(0.7f, car.angularDrag);
		car.centerOfMass = new Vector2(0.2f, -0.4f);
		Assert.Equal(-0.4f, car.COM.localPosition.y);
		Assert.Equal(0.2f, car.centerOfMass.x);

		// serviceTransfrom finds the existing Service child. modelStats returns one object that
		// points back to the vehicle, and speed reflects the body velocity.
		Assert.Same(game.Obj("BigFoot/Service").transform, car.serviceTransfrom);
		car.serviceOjectRenderer = false;
		Assert.False(car.serviceOjectRenderer);
		Assert.Same(car, car.modelStats.vehicle);
		Assert.Same(car.modelStats, car.modelStats);
		Run("velocity 4", "frames 1");
		Assert.Equal(4, car.speed);
		Assert.Equal(Vehicle2D._currentTorgue, car.currentTorgue);
	}

	[Fact]
	public void ServiceChildIsMadeWhenMissing()
	{
		// With Service destroyed, reading serviceTransfrom builds a new Service child under the
		// car with zero local position and unit scale.
		Endless(1);
		Object.Destroy(game.Obj("BigFoot/Service"));
		Transform service = Car.serviceTransfrom;
		Assert.Equal("Service", service.gameObject.name);
		Assert.Same(Car.transform, service.parent);
		Assert.Equal(Vector3.one, service.localScale);
		Assert.Equal(Vector3.zero, service.localPosition);
	}
}
