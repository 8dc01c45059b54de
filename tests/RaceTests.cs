using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The race scenes as the examples build them, played through the HUD.</summary>
public class RaceTests : EngineTest
{
	public RaceTests()
	{
		// Every test here loads scenes by name, so the game's scenes are registered for each one.
		Scenes.RegisterGame();
	}

	static GameObject Child(string parent, string name)
	{
		// GameObject.Find skips inactive objects, so the parent window must be showing.
		// Transform.Find also reaches inactive children. If either lookup misses, the test fails
		// with a NullReferenceException.
		return GameObject.Find(parent).transform.Find(name).gameObject;
	}

	/// <summary>Loads level l of pack p's race and taps Start on the briefing.</summary>
	static void StartRace(int pack, int level, int track)
	{
		// The track picks the scene independently of the level: StartRace(2, 1, 4) loads scene
		// "2_4" for level 1 of pack 2. No time passes after the Start click, so callers run the
		// countdown themselves.
		ProgressManager.instance.levels.active_pack = (byte)pack;
		ProgressManager.instance.levels.active_level = (byte)level;
		ProgressManager.instance.levels.Pack(pack).Level(level).isOpen = true;
		Host.LoadScene(pack + "_" + track);
		Host.Step();
		Host.Click(Child("ToDoWindow", "Start"));
	}

	[Fact]
	public void Race_BriefingCountdownRace_AndAFirstPlacePaysAndOpensTheNextLevel()
	{
		// This test sets level 3 directly and loads its scene without StartRace, so the briefing
		// can be checked before Start; its mission reads "Kills: 1".
		ProgressManager.instance.levels.active_level = 3;
		Host.LoadScene("1_3");
		Host.Step();
		Assert.Equal(GameManager.gameState.ToDoList, GameManager.instance.currentState);
		Assert.Equal("Kills: 1", GameObject.Find("ToDoWindow").transform.Find("Mission").GetComponent<Text>().text);
		Host.Click(Child("ToDoWindow", "Start"));
		Assert.Equal(GameManager.gameState.StartCounting, GameManager.instance.currentState);
		// The countdown lasts between 3.5 and 4 s: the state is still StartCounting at 3.5 s and
		// Race by 4 s.
		Host.Run(3.5f);
		Assert.Equal(GameManager.gameState.StartCounting, GameManager.instance.currentState);
		Host.Run(0.5f);
		Assert.Equal(GameManager.gameState.Race, GameManager.instance.currentState);
		Assert.True(Camera.main.orthographicSize > 5f);
		// The race opens at 4/4, last of four cars, and the label turns green once first place is
		// reached within 20 s.
		Assert.Equal("4/4", GameObject.Find("Position").GetComponent<Text>().text);
		Host.RunUntil(() => RaceManager.instance.position == 1, 20f);
		Assert.Equal(Color.green, GameObject.Find("Position").GetComponent<Text>().color);
		RaceManager.instance.coins = 7;
		RaceManager.instance.CarFinished(RaceManager.instance.car);
		Assert.Equal(GameManager.gameState.Finish, GameManager.instance.currentState);
		Host.Run(6f);
		// 1·60 + 3·1·9 = 87 for first place, 7 coins picked up, no mission, no kills.
		Assert.Equal(94, ProgressManager.instance.game.currency);
		Assert.Equal("94", GameObject.Find("Total").GetComponent<UILabel>().text);
		Assert.True(GameObject.Find("Victory") != null);
		// An application pause and resume during Finish must leave the state at Finish.
		Host.ApplicationPause(true);
		Host.ApplicationPause(false);
		Assert.Equal(GameManager.gameState.Finish, GameManager.instance.currentState);
		// Next loads the Levels scene and moves active_level from 3 to 4. Level 4 stays open and
		// the currency stays 94 after ForgetProgress.
		Host.Click(Child("ResultWindow", "Next"));
		Host.Run(0.2f);
		Assert.Equal("Levels", Application.loadedLevelName);
		Assert.Equal(4, ProgressManager.instance.levels.active_level);
		ForgetProgress();
		Assert.True(ProgressManager.instance.levels.Pack(1).Level(4).isOpen);
		Assert.Equal(94, ProgressManager.instance.game.currency);
	}

	[Fact]
	public void Hud_CountsAndColoursTheMission_AndShowsTheBonusMessage()
	{
		StartRace(1, 2, 2);
		Text mission = GameObject.Find("Mission").GetComponent<Text>();
		// This level's mission is one flip, so the label starts at 0/1 and only the flips icon
		// shows. The HUD follows direct changes to coins and flipsCount with no Step. The first
		// flip turns the label green and shows FLIP! in the first Messages child, which hides
		// within 1.2 s.
		Assert.Equal("0/1", mission.text);
		Assert.True(GameObject.Find("FlipsIcon") != null && GameObject.Find("KillsIcon") == null);
		RaceManager.instance.coins += 12;
		Assert.Equal("12", GameObject.Find("Coins").GetComponent<Text>().text);
		RaceManager.instance.flipsCount++;
		Assert.Equal("1/1", mission.text);
		Assert.Equal(Color.green, mission.color);
		Assert.Equal("FLIP!", GameObject.Find("Messages").transform.GetChild(0).GetComponent<Text>().text);
		Host.Run(1.2f);
		Assert.False(GameObject.Find("Messages").transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void Time_TheMissionLabelCountsDown_AndTurnsRedAtZero()
	{
		StartRace(1, 4, 4);
		// The one-minute limit reads 01:00 right after the 4 s start, so it begins after the
		// countdown. After 30 s more it reads 00:30. A further 31 s overruns the limit, yet the
		// label stops at 00:00 in red.
		Host.Run(4f);
		Assert.Equal("01:00", GameObject.Find("Mission").GetComponent<Text>().text);
		Host.Run(30f);
		Assert.Equal("00:30", GameObject.Find("Mission").GetComponent<Text>().text);
		Assert.Equal("29", GameObject.Find("Time").GetComponent<Text>().text);
		Host.Run(31f);
		Assert.Equal("00:00", GameObject.Find("Mission").GetComponent<Text>().text);
		Assert.Equal(Color.red, GameObject.Find("Mission").GetComponent<Text>().color);
	}

	[Fact]
	public void Pause_StopsTimeAndShowsThePauseWindow_ResumeGoesBackToTheRace_AndLevelsLeavesItRunning()
	{
		StartRace(1, 1, 1);
		Host.Run(4f);
		Host.Click(GameObject.Find("Pause"));
		Assert.Equal(GameManager.gameState.Pause, GameManager.instance.currentState);
		// Pausing sets timeScale to 0, so the car's x stays exactly the same through a 1 s run.
		Assert.Equal(0f, Time.timeScale);
		float x = RaceManager.instance.car.position.x;
		Host.Run(1f);
		Assert.Equal(x, RaceManager.instance.car.position.x);
		Host.Click(Child("PauseWindow", "Resume"));
		Assert.Equal(GameManager.gameState.Race, GameManager.instance.currentState);
		Assert.Equal(1f, Time.timeScale);
		// Resume restores timeScale 1 and swaps the pause window back for the InterfacePanel.
		Assert.True(GameObject.Find("PauseWindow") == null && GameObject.Find("InterfacePanel") != null);

		// A second pause is left through Levels, and pressing and releasing Cell 1-1 there must
		// load scene 1_1.
		Host.Click(GameObject.Find("Pause"));
		Host.Click(Child("PauseWindow", "Levels"));
		Host.Run(0.2f);
		GameObject cell = GameObject.Find("Cell 1-1");
		Host.PointerDown(cell, Vector2.zero);
		Host.PointerUp(cell, Vector2.zero);
		Host.Run(0.3f);
		Assert.Equal("1_1", Application.loadedLevelName);
	}

	[Fact]
	public void LostCar_ClosingTheReviveEndsTheRaceLost_WithoutAdvancing_AndRestartSpendsFuel()
	{
		StartRace(1, 3, 3);
		Host.Run(4f);
		RaceManager.instance.CarLost(RaceManager.instance.car);
		Assert.True(GameObject.Find("ReviveWindow") != null);
		Host.Click(GameObject.Find("Close Revive"));
		// Closing the revive ends the race at once. After 3 s the Defeat result shows, level 4
		// stays locked and no currency is paid.
		Assert.Equal(GameManager.gameState.Finish, GameManager.instance.currentState);
		Host.Run(3f);
		Assert.True(GameObject.Find("Defeat") != null && GameObject.Find("Victory") == null);
		Assert.False(ProgressManager.instance.levels.Pack(1).Level(4).isOpen);
		Assert.Equal(0, ProgressManager.instance.game.currency);
		// Restart takes one fuel from MaxFuel and records the loss before the scene reloads into
		// the briefing.
		Host.Click(Child("ResultWindow", "Restart"));
		Assert.Equal(GameEnergyLogic.MaxFuel - 1, GameEnergyLogic.instance.fuel);
		Assert.True(LevelBooster.IsPreviousLost(1, 3));
		Host.Run(0.2f);
		Assert.Equal("1_3", Application.loadedLevelName);
		Assert.Equal(GameManager.gameState.ToDoList, GameManager.instance.currentState);

		while (GameEnergyLogic.instance.isEnoughForRace) GameEnergyLogic.instance.GetFuelForRace();
		Host.Click(Child("ToDoWindow", "Start"));
		RaceManager.instance.CarLost(RaceManager.instance.car);
		Host.Click(GameObject.Find("Close Revive"));
		Host.Run(3f);
		Host.Click(Child("ResultWindow", "Restart"));
		Host.Run(0.1f);
		Assert.Equal("0/5", GameObject.Find("FuelPanel").transform.Find("Fuel").GetComponent<Text>().text);
		Assert.Equal("1_3", Application.loadedLevelName);
	}

	[Fact]
	public void Revive_RunsOutIntoALoss_OrTheVideoPutsTheCarBack_AndASecondLossLeavesAWreck()
	{
		StartRace(1, 3, 3);
		Host.Run(4f);
		RaceManager.instance.CarLost(RaceManager.instance.car);
		// When the revive is left alone, 2.5 s after the loss the timer shows 00:02: and the ring
		// is half full, which points to a countdown of about five seconds. By 5.5 s the race is
		// finished and the window is gone.
		Host.Run(2.5f);
		Assert.StartsWith("00:02:", GameObject.Find("Timer").GetComponent<Text>().text);
		Assert.Equal(0.5f, GameObject.Find("Fill").GetComponent<Image>().fillAmount, 1);
		Host.Run(3f);
		Assert.True(RaceManager.instance.isFinished && GameObject.Find("ReviveWindow") == null);

		StartRace(1, 3, 3);
		Host.Run(4f);
		RaceManager.instance.CarLost(RaceManager.instance.car);
		// Before watched is stubbed, Revive Video finishes the race and opens the no-video canvas.
		Host.Click(GameObject.Find("Revive Video"));
		Assert.True(RaceManager.instance.isFinished && GameObject.Find("CanvasNoVideo(Clone)") != null);

		StartRace(1, 3, 3);
		Host.Run(4f);
		Car2DController car = RaceManager.instance.carController;
		RaceManager.instance.CarLost(car.transform);
		Assert.False(car.Enabled);
		// With watched stubbed to true, the video re-enables the car and the race goes on, and an
		// ad line starting with "Ads: video 2" is logged.
		YAdsController.watched = place => true;
		Host.Click(GameObject.Find("Revive Video"));
		Host.Step();
		Assert.True(car.Enabled && !RaceManager.instance.isFinished);
		Assert.Contains(Host.Log, l => l.StartsWith("Ads: video 2"));
		// A second loss finishes the race at once and wrecks the car: the body is parented under
		// DestroyedComponent, moved to layer 8 and tinted 100, 100, 100.
		RaceManager.instance.CarLost(car.transform);
		Assert.True(RaceManager.instance.isFinished);
		Transform body = car.Skiner.BodySkin.BodySprites.transform;
		Assert.Equal("DestroyedComponent", body.parent.name);
		Assert.Equal(8, body.gameObject.layer);
		Assert.Equal(new Color32(100, 100, 100, 255), (Color32)car.Skiner.BodySkin.BodySprites.color);
	}

	[Fact]
	public void VideoBonus_PaysTheTotalAgainOnce()
	{
		StartRace(1, 3, 3);
		Host.Run(4f);
		RaceManager.instance.coins = 10;
		RaceManager.instance.CarFinished(RaceManager.instance.car);
		// Currency is read right after CarFinished, so the payout is already credited before the
		// result animation runs.
		int paid = ProgressManager.instance.game.currency;
		Host.Run(4f);
		YAdsController.watched = place => true;
		// A watched video doubles the payout and removes the Video Bonus button. It also sets
		// useBoosterVideo, and after 2 s the Total label shows the doubled sum.
		Host.Click(GameObject.Find("Video Bonus"));
		Assert.True(GameObject.Find("Video Bonus") == null);
		Assert.Equal(2 * paid, ProgressManager.instance.game.currency);
		Assert.True(ProgressManager.instance.game.useBoosterVideo);
		Host.Run(2f);
		Assert.Equal((2 * paid).ToString(), GameObject.Find("Total").GetComponent<UILabel>().text);
	}

	[Fact]
	public void Controls_SteerBoostAndFire_AndFollowTheCharges_WithTheGaugesAndTheTarget()
	{
		StartRace(1, 3, 3);
		Host.Run(4f);
		Car2DController car = RaceManager.instance.carController;
		GameObject controls = GameObject.Find("RightHandControlls");
		GameObject right = controls.transform.Find("Right").gameObject;
		// Suspension is switched off so that holding Right spins the car. rotationUse is 1 while
		// the button is held and back to 0 on release, and one flip is counted within 2.1 s.
		car.SuspensionModule.Enabled = false;
		Host.PointerDown(right, Vector2.zero);
		Assert.Equal(1, car.rotationUse);
		Host.Run(2.1f);
		Assert.Equal(1, RaceManager.instance.flipsCount);
		Host.PointerUp(right, Vector2.zero);
		Assert.Equal(0, car.rotationUse);

		Image target = GameObject.Find("Target").GetComponent<Image>();
		Host.Step();
		Assert.True(target.enabled);
		float ahead = RaceManager.instance.carTransforms.Where(t => t.position.x > car.transform.position.x).Min(t => t.position.x);
		// The target sits on the nearest car ahead, compared to zero decimal places.
		Assert.Equal(ahead, target.transform.position.x, 0);
		GameObject rocket = controls.transform.Find("Rocket").gameObject;
		// Two presses without a release give one kill and leave the Rockets label at 1. A further
		// full tap kills again and disables the rocket button.
		Host.PointerDown(rocket, Vector2.zero);
		Host.PointerDown(rocket, Vector2.zero);
		Host.Step();
		Assert.Equal(1, RaceManager.instance.enemiesKilled);
		Assert.Equal("1", GameObject.Find("Rockets").GetComponent<Text>().text);
		Host.PointerUp(rocket, Vector2.zero);
		Host.Step();
		Host.PointerDown(rocket, Vector2.zero);
		Host.PointerUp(rocket, Vector2.zero);
		Host.Run(0.1f);
		Assert.Equal(2, RaceManager.instance.enemiesKilled);
		Assert.False(rocket.GetComponent<Image>().enabled);

		GameObject turbo = controls.transform.Find("Turbo").gameObject;
		// With turbo held, its gauge reads about 0.5 after 2 s and the button is still enabled 2.5
		// s later. Releasing it turns both turboUse and the button off. Health stays full
		// throughout.
		Host.PointerDown(turbo, Vector2.zero);
		Assert.True(car.turboUse);
		Host.Run(2f);
		Assert.Equal(0.5f, GameObject.Find("Gauges").transform.Find("Turbo").GetComponent<Image>().fillAmount, 1);
		Host.Run(2.5f);
		Assert.True(turbo.GetComponent<Image>().enabled);
		Host.PointerUp(turbo, Vector2.zero);
		Host.Step();
		Assert.False(car.turboUse || turbo.GetComponent<Image>().enabled);
		Assert.Equal(1f, GameObject.Find("Health").GetComponent<Image>().fillAmount);

		Transform opponent = GameObject.Find("Opponent 3").transform;
		// A lost opponent stops where it is. Once no car is left ahead the target hides and the
		// player is first.
		RaceManager.instance.CarLost(opponent);
		float stopped = opponent.position.x;
		Host.RunUntil(() => !target.enabled, 10f);
		Assert.Equal(1, RaceManager.instance.position);
		Host.Step();
		Assert.Equal(stopped, opponent.position.x);
	}

	/// <summary>Starts a race and loses it: the car is lost and the revive closed.</summary>
	static void LoseRace(int pack, int level, int track)
	{
		// The car is lost while the countdown is still running, and no time passes before the
		// revive is closed.
		StartRace(pack, level, track);
		RaceManager.instance.CarLost(RaceManager.instance.car);
		Host.Click(GameObject.Find("Close Revive"));
	}

	[Fact]
	public void Losses_HitsDamageAndLoseTheCar_AWinClearsTheLosses_AndThreeInARowOfferTheDragon()
	{
		StartRace(1, 1, 1);
		Host.Run(4f);
		Car2DController car = RaceManager.instance.carController;
		tk2dSprite body = car.Skiner.BodySkin.BodySprites;
		// Damage picks the body frame: a hit of 50 gives body_0.1 and half health, and a further
		// 30 gives body_0.2. Another 100 pins health at 0 and opens the revive without finishing
		// the race. After 6 s the revive runs out into Defeat, and Restart records the loss,
		// leaving losePodryad at 1.
		car.Hit(50f);
		Assert.Equal("body_0.1", body.CurrentSprite.name);
		Host.Step();
		Assert.Equal(0.5f, GameObject.Find("Health").GetComponent<Image>().fillAmount);
		car.Hit(30f);
		Assert.Equal("body_0.2", body.CurrentSprite.name);
		car.Hit(100f);
		Assert.Equal(0f, car.Health);
		Assert.True(GameObject.Find("ReviveWindow") != null && !RaceManager.instance.isFinished);
		Host.Run(6f);
		Assert.True(GameObject.Find("Defeat") != null);
		Host.Click(Child("ResultWindow", "Restart"));
		Host.Run(0.1f);
		Assert.True(LevelBooster.IsPreviousLost(1, 1));
		Assert.Equal(1, ProgressManager.instance.game.losePodryad);

		Host.Click(Child("ToDoWindow", "Start"));
		Host.Run(4f);
		// The car is moved to x = 100 and finished. That win clears the loss record and resets
		// losePodryad to 0.
		RaceManager.instance.car.position = new Vector3(100, 0, 0);
		Host.Step();
		RaceManager.instance.CarFinished(RaceManager.instance.car);
		Assert.False(LevelBooster.IsPreviousLost(1, 1));
		Assert.Equal(0, ProgressManager.instance.game.losePodryad);

		// Two losses in a row show no dragon offer in CarSelect. The third loss's count of 3
		// outlasts ForgetProgress, and then CarSelect shows the $3.99 offer and resets the count
		// to 0. Buy Dragon without a store stub leaves car 3 unbought.
		LoseRace(1, 2, 1);
		LoseRace(1, 2, 1);
		Host.LoadScene("CarSelect");
		Host.Step();
		Assert.True(GameObject.Find("DragonPanel") == null);
		LoseRace(1, 2, 1);
		ForgetProgress();
		Assert.Equal(3, ProgressManager.instance.game.losePodryad);
		Host.LoadScene("CarSelect");
		Host.Step();
		Assert.Equal("$3.99", GameObject.Find("DragonPanel").transform.Find("Price").GetComponent<Text>().text);
		Assert.Equal(0, ProgressManager.instance.game.losePodryad);
		Host.Click(GameObject.Find("Buy Dragon"));
		Assert.False(ProgressManager.instance.game.boughtCars[3]);

		// After a loss in pack 2, the store stub accepts only CarDragon. The purchase clears
		// loseBoss and sets atLeastOnePurchase, and car 3 stays bought after ForgetProgress. The
		// finally block resets the stub even if the click throws.
		LoseRace(2, 1, 4);
		Host.LoadScene("CarSelect");
		Host.Step();
		InAppManager.instance.store = purchase => purchase == InAppSettings.Purchases.CarDragon;
		try
		{
			Host.Click(GameObject.Find("Buy Dragon"));
		}
		finally
		{
			InAppManager.instance.store = purchase => false;
		}
		Assert.False(ProgressManager.instance.game.loseBoss);
		Assert.True(ProgressManager.instance.review.atLeastOnePurchase);
		ForgetProgress();
		Assert.True(ProgressManager.instance.game.boughtCars[3]);
	}

	static tk2dSprite Sprite(string name, tk2dSpriteCollectionData collection, string shown, Transform parent = null)
	{
		// Makes a sprite bound to the given collection and shows the named frame, optionally under
		// a parent.
		tk2dSprite sprite = Make<tk2dSprite>(name, parent);
		sprite.Collection = collection;
		sprite.SetSprite(shown);
		return sprite;
	}

	[Fact]
	public void Skinners_SetPartsFromTheUpgrades_PaintAndColour_DamageAndWreck()
	{
		// The collection holds only the frames the asserts use. Init(4, 3, 0, 1, 0, null, 2, 3)
		// must leave body_4.0, wheel_3.0 and paint_0.2.0 with only the second engine shown. The
		// body turns 87, 127, 221 while its 0.5 alpha is kept: 0.5 · 255 = 127.5, which becomes
		// 127 as a Color32.
		tk2dSpriteCollectionData parts = new tk2dSpriteCollectionData("body_2.0", "body_4.0", "body_4.1", "wheel_0.0", "wheel_3.0", "paint_0.0.0", "paint_0.2.0", "paint_1.1.0", "engine_0", "engine_1", "rocket_1");
		MainCamera();
		Car2DSkinerModule skin = new Car2DSkinerModule();
		skin.BodySkin.BodySprites = Sprite("body", parts, "body_2.0");
		skin.WheelSkin.WheelsSprites = new List<tk2dSprite> { Sprite("wheel", parts, "wheel_0.0") };
		skin.PaintsSkin.PaintsSprites = Sprite("paint", parts, "paint_0.0.0");
		skin.engineSkin.EngineSprites.Add(Sprite("engine0", parts, "engine_0"));
		skin.engineSkin.EngineSprites.Add(Sprite("engine1", parts, "engine_1"));
		skin.BodySkin.BodySprites.color = new Color(1, 1, 1, 0.5f);
		skin.Init(4, 3, 0, 1, 0, null, 2, 3);
		Assert.Equal("body_4.0", skin.BodySkin.BodySprites.CurrentSprite.name);
		Assert.Equal("wheel_3.0", skin.WheelSkin.WheelsSprites[0].CurrentSprite.name);
		Assert.Equal("paint_0.2.0", skin.PaintsSkin.PaintsSprites.CurrentSprite.name);
		Assert.False(skin.engineSkin.EngineSprites[0].GetComponent<Renderer>().enabled);
		Assert.True(skin.engineSkin.EngineSprites[1].GetComponent<Renderer>().enabled);
		Assert.Equal(new Color32(87, 127, 221, 127), (Color32)skin.BodySkin.BodySprites.color);
		// SetSprite(1, 3) switches the paint to paint_1.1.0, and CheckBodyDetail(0, 45) moves the
		// body to the damage frame body_4.1.
		skin.PaintsSkin.SetSprite(1, 3);
		Assert.Equal("paint_1.1.0", skin.PaintsSkin.PaintsSprites.CurrentSprite.name);
		skin.BodySkin.CheckBodyDetail(0, 45f);
		Assert.Equal("body_4.1", skin.BodySkin.BodySprites.CurrentSprite.name);
		// Layer 8 is named DeadCar before the zero-health call. That call wrecks the body: its
		// parent gets a 10000-mass Rigidbody2D and DisableOnInvisible. Once the camera is 500
		// units away, the wreck is off within two frames.
		LayerMask.names[8] = "DeadCar";
		skin.BodySkin.CheckBodyDetail(0, 0f);
		GameObject wreck = skin.BodySkin.BodySprites.transform.parent.gameObject;
		Assert.Equal(10000f, wreck.GetComponent<Rigidbody2D>().mass);
		Assert.NotNull(wreck.GetComponent<DisableOnInvisible>());
		Assert.Equal(8, skin.BodySkin.BodySprites.gameObject.layer);
		Host.Step();
		Camera.main.transform.position = new Vector3(500, 0, -10);
		Host.Run(2f / 60f);
		Assert.False(wreck.activeSelf);

		NEWCar2DSkinerModule bare = Make<NEWCar2DSkinerModule>("bare");
		bare.RocketSkin.WeaponSprite = Sprite("rocket", parts, "rocket_1");
		// Init() with no arguments must not ask for a rocket_-1 frame.
		bare.Init();
		Assert.DoesNotContain(Host.Log, l => l.Contains("rocket_-1"));

		// Two bought wheels for the first car show as wheel_2.0 once a race starts.
		ProgressManager.instance.cars[0].boughtWheels = 2;
		StartRace(1, 1, 1);
		Assert.Equal("wheel_2.0", RaceManager.instance.carController.Skiner.WheelSkin.WheelsSprites[0].CurrentSprite.name);
	}
}
