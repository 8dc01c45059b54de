/*
 * Sets progress directly through ProgressManager, then loads menu scenes from Scenes.RegisterGame.
 * The tests check parts by name and drive them with clicks, pointer events and Host.Run time. They
 * cover the level gallery cells, the opening of the tournament pack, the buying rule of each car,
 * the shop panels through mockLogicShop's GUI buttons, and challenge cards that pay a reward and
 * start a level. Progress changes made before a load shape the scene, while those made after it
 * act only on the next click or reload.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus as the examples build them: the level map, car select, the shop window, challenges.</summary>
public class MenuTests : EngineTest
{
	public MenuTests()
	{
		Scenes.RegisterGame();
	}

	static ProgressManager.Levels Levels
	{
		get { return ProgressManager.instance.levels; }
	}

	static GameObject Part(string parent, string name)
	{
		// GameObject.Find returns only active objects, so the parent must be shown. Transform.Find
		// also reaches inactive children, which lets tests assert that a part is hidden.
		return GameObject.Find(parent).transform.Find(name).gameObject;
	}

	[Fact]
	public void Gallery_CellsFollowTheProgress_TheActiveOnePulses_AndATapOpensItsTrack()
	{
		// Level 1 is finished with its mission star, level 2 is open and active, and level 3 stays
		// locked.
		Levels.Pack(1).Level(2).isOpen = true;
		Levels.Pack(1).Level(1).isComplete = true;
		Levels.Pack(1).Level(1).isMissionWin = true;
		Levels.active_level = 2;
		Host.LoadScene("Levels");
		Host.Step();
		Assert.True(Part("Cell 1-1", "complete").activeSelf && Part("Cell 1-1", "star").activeSelf);
		Assert.False(Part("Cell 1-1", "cup").activeSelf || Part("Cell 1-1", "locked").activeSelf);
		Assert.True(Part("Cell 1-3", "locked").activeSelf && !Part("Cell 1-3", "opened").activeSelf);
		Assert.True(Part("Cell 1-2", "active").activeSelf && !Part("Cell 1-3", "active").activeSelf);
		Host.Run(0.25f);
		// After 0.25 seconds the active cell's marker has grown to about 1.1, checked to one
		// decimal place.
		Assert.Equal(1.1f, Part("Cell 1-2", "active").transform.localScale.x, 1);
		Assert.Equal(GameManager.gameState.Levels, GameManager.instance.currentState);
		Assert.True(Audio.isBackgroundMusicPlaying);

		GameObject locked = GameObject.Find("Cell 1-3");
		// Tapping a locked cell does nothing, so the scene stays on Levels.
		Host.PointerDown(locked, new Vector2(100, 0));
		Host.PointerUp(locked, new Vector2(100, 0));
		GameObject cell = GameObject.Find("Cell 1-1");
		Host.PointerDown(cell, new Vector2(100, 0));
		// A 30-unit move between down and up counts as a drag, not a tap. A 4-unit move below
		// opens 1_1 and sets active_level to 1.
		Host.PointerUp(cell, new Vector2(130, 0));
		Host.Run(0.5f);
		Assert.Equal("Levels", Application.loadedLevelName);
		Host.PointerDown(cell, new Vector2(100, 0));
		Host.PointerUp(cell, new Vector2(104, 0));
		Host.Run(0.3f);
		Assert.Equal("1_1", Application.loadedLevelName);
		Assert.Equal(1, Levels.active_level);
	}

	[Fact]
	public void Gallery_OpensTheTournamentOnce_PlaysItFromTheNemesisButton_AndShowsTheCarPreviews()
	{
		Levels.Pack(2).Level(3).isComplete = true;
		Levels.Pack(2).Level(9).isMissionWin = true;
		PlayerPrefs.SetInt("TournamentWon", 1);
		ProgressManager.instance.game.boughtCars[4] = true;
		// With this progress, the map opens pack 5, level 5-1 and the tournament window, and
		// scrolls to 0.917, checked to three decimal places. The second load does not show the
		// window again.
		Host.LoadScene("Levels");
		Host.Step();
		Assert.True(GameObject.Find("TurnireOpenedWindow") != null);
		Assert.Equal(5, Levels.active_pack);
		Assert.True(Part("Cell 5-1", "active").activeSelf && Levels.Pack(5).Level(1).isOpen);
		Assert.Equal(0.917f, GameObject.Find("Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);
		Assert.True(GameObject.Find("PredatorUnLocked") != null && GameObject.Find("PredatorLocked") == null);
		Assert.True(GameObject.Find("DefenderPreview") == null);
		Host.LoadScene("Levels");
		Host.Step();
		Assert.True(GameObject.Find("TurnireOpenedWindow") == null);

		Levels.Pack(5).Level(2).isOpen = true;
		// Play Nemesis closes its panel at once and, after the fade, loads 5_2, the level just
		// opened.
		Host.Click(GameObject.Find("Play Nemesis"));
		Assert.True(GameObject.Find("NemesisPanel") == null);
		Host.Run(0.2f);
		Assert.Equal("5_2", Application.loadedLevelName);

		Host.LoadScene("Levels");
		Host.Step();
		Host.Click(GameObject.Find("PredatorUnLocked"));
		Host.Run(0.1f);
		Assert.Equal("CarSelect", Application.loadedLevelName);
		// Clicking the preview leaves a flag in PlayerPrefs.
		Assert.Equal(1, PlayerPrefs.GetInt("levels_predator_clicked"));
	}

	static Text CarText(int car, string name)
	{
		return GameObject.Find("Car " + car).transform.Find(name).GetComponent<Text>();
	}

	[Fact]
	public void CarSelect_ShowsThePanels_AndEachCarIsBoughtByItsRule()
	{
		ProgressManager.instance.game.currency = 2000;
		ProgressManager.instance.cars[0].engineActLev = 1;
		Host.LoadScene("CarSelect");
		Host.Step();
		Assert.Equal(GameManager.gameState.CarSelect, GameManager.instance.currentState);
		Assert.Equal("Predator", CarText(1, "Name").text);
		Assert.Equal("1500", CarText(1, "Price").text);
		// With engineActLev set to 1, the engine shows "2".
		Assert.Equal("2", CarText(0, "Engine").text);
		Assert.Equal("4", CarText(0, "Rocket").text);
		Assert.Equal("10", CarText(0, "Turbo").text);
		Assert.Equal("5", CarText(0, "Health").text);
		Assert.Equal("2000", GameObject.Find("Coins").GetComponent<Text>().text);

		Host.Click(GameObject.Find("Car 1"));
		// With no first places yet, the click shows the lock window at "0/10" instead of buying.
		Assert.Equal("0/10", GameObject.Find("LockedWindow").transform.Find("Progress").GetComponent<Text>().text);
		GameObject.Find("LockedWindow").SetActive(false);
		Levels.Pack(2).Level(8).isFirstPlace = true;
		Assert.False(Object.FindObjectOfType<CarSelectModel>().isPurchaseAvalible(1));
		Levels.Pack(2).Level(9).isFirstPlace = true;
		// First place in both pack 2 level 8 and level 9 makes the car buyable: 2000 - 1500 = 500
		// coins left.
		Host.Click(GameObject.Find("Car 1"));
		Assert.True(ProgressManager.instance.game.boughtCars[1]);
		Assert.Equal(500, ProgressManager.instance.game.currency);
		Assert.Equal("500", GameObject.Find("Coins").GetComponent<Text>().text);

		// Three clicks leave car 2 unbought and log a toast, and the fourth buys it. Ads stay
		// unwatched throughout.
		for (int i = 0; i < 3; i++) Host.Click(GameObject.Find("Car 2"));
		Assert.False(ProgressManager.instance.game.boughtCars[2]);
		Assert.Contains("Toast: 还需要观看0次视频解锁", Host.Log);
		Host.Click(GameObject.Find("Car 2"));
		Assert.True(ProgressManager.instance.game.boughtCars[2] && ProgressManager.instance.review.atLeastOnePurchase);

		Levels.Pack(5).Level(3).isComplete = true;
		// With pack 5 level 3 complete, car 4 shows "1/13". A saved tournament win then unlocks it
		// on the next click and hides the window.
		Host.Click(GameObject.Find("Car 4"));
		Assert.Equal("1/13", GameObject.Find("LockedWindow").transform.Find("Progress").GetComponent<Text>().text);
		Assert.False(ProgressManager.instance.game.boughtCars[4]);
		GameObject.Find("LockedWindow").SetActive(false);
		PlayerPrefs.SetInt("TournamentWon", 1);
		Host.Click(GameObject.Find("Car 4"));
		Assert.True(ProgressManager.instance.game.boughtCars[4] && GameObject.Find("LockedWindow") == null);

		// An owned car opens the shop for that car instead of buying.
		Host.Click(GameObject.Find("Car 0"));
		Host.Run(0.1f);
		Assert.Equal("ShopNew 2", Application.loadedLevelName);
		Assert.Equal(0, ProgressManager.instance.game.RealActiveCar);
		Assert.Equal(GameManager.gameState.Shop, GameManager.instance.currentState);
	}

	[Fact]
	public void CarSelect_CountsTheNewCupsUp_AndWithoutCoinsOpensTheShopsCoinsPanel()
	{
		for (int level = 1; level <= 3; level++) Levels.Pack(1).Level(level).isFirstPlace = true;
		// With animatedCups at 1, the counter starts at "1/10" and counts up to the 3 first places
		// within 2.2 seconds. It saves 3, so the count is not replayed.
		Levels.animatedCups = 1;
		Levels.Pack(2).Level(9).isMissionWin = true;
		Host.LoadScene("CarSelect");
		Host.Step();
		Assert.Equal("1/10", CarText(1, "Cups").text);
		Host.Run(2.2f);
		Assert.Equal("3/10", CarText(1, "Cups").text);
		Assert.Equal(3, Levels.animatedCups);

		// Car 1 is buyable but costs more than the player's 0 coins, so the shop opens on its
		// coins panel.
		Host.Click(GameObject.Find("Car 1"));
		Host.Run(0.05f);
		Assert.True(GameObject.Find("CoinsPanel") != null && GameObject.Find("FuelPanel") == null);
		Assert.Equal("0", GameObject.Find("CoinsPanel").transform.Find("Coins").GetComponent<Text>().text);
	}

	[Fact]
	public void mockLogicShop_OpensTheCoinsAndTheFuelPanels()
	{
		Host.RegisterScene("mockLogicShop", () => Make<mockLogicShop>("mockLogicShop"));
		// One fuel is spent before loading, so the fuel panel reads "4/5".
		GameEnergyLogic.instance.GetFuelForRace();
		Host.LoadScene("mockLogicShop");
		Host.Run(0.05f);
		// ClickGui presses the immediate-mode GUI button with this label.
		Host.ClickGui("getFuel");
		Host.Step();
		Assert.True(GameObject.Find("FuelPanel") != null && GameObject.Find("CoinsPanel") == null);
		Assert.Equal("4/5", GameObject.Find("Fuel").GetComponent<Text>().text);
		Host.ClickGui("getCoins");
		Host.Step();
		Assert.True(GameObject.Find("CoinsPanel") != null && GameObject.Find("FuelPanel") == null);
		Host.Click(GameObject.Find("Close Shop"));
		Assert.True(GameObject.Find("MainPanel") == null);
	}

	[Fact]
	public void Challenges_ShowTheSavedLanguageOnTheFirstLoad()
	{
		// The language is saved before the first load, so the challenge text comes out in German.
		PlayerPrefs.SetString("language", "de");
		Host.LoadScene("Preloader");
		Host.Run(0.05f);
		Assert.Equal("SAMMLE 100 MÜNZEN", GameObject.Find("Day 0").transform.Find("Opis").GetComponent<Text>().text);
	}

	[Fact]
	public void Challenges_ShowTextIconsAndBar_PayTheirRewardOnce_AndStartTheirLevel()
	{
		// Daily 0 has its 100 coins, the week has 4 cups and the month has only 20 coins. Active
		// pack 3 decides which levels the challenges start.
		ProgressManager.instance.settings.dailyChal[0].collectedCoins = 100;
		ProgressManager.instance.settings.weekChal.collectedCup = 4;
		ProgressManager.instance.settings.monthChal.collectedCoins = 20;
		Levels.active_pack = 3;
		Host.LoadScene("Levels");
		Host.Step();
		GameObject day = GameObject.Find("Day 0");
		Assert.Equal("COLLECT 100 COINS", day.transform.Find("Opis").GetComponent<Text>().text);
		Assert.Equal("DAILY CHALLENGE", day.transform.Find("Type").GetComponent<Text>().text);
		Assert.Equal("50", day.transform.Find("Reward").GetComponent<Text>().text);
		Assert.True(day.transform.Find("CoinsIcon").gameObject.activeSelf && day.transform.Find("CoinIcon").gameObject.activeSelf);
		Assert.False(day.transform.Find("FlipsIcon").gameObject.activeSelf);
		GameObject week = GameObject.Find("Week 0");
		// 4 of 5 cups gives a fill of 0.8.
		Assert.Equal(0.8f, week.transform.Find("Fill").GetComponent<Image>().fillAmount, 3);
		Assert.True(week.transform.Find("CupsIcon").gameObject.activeSelf);

		Host.Click(day.transform.Find("Go").gameObject);
		// The second Go pays nothing, so currency stays at 50. Reloading the progress shows the
		// completion was saved.
		Host.Click(day.transform.Find("Go").gameObject);
		Assert.Equal(50, ProgressManager.instance.game.currency);
		Assert.False(day.transform.Find("Exit").GetComponent<Button>().interactable);
		ProgressManager.instance.game.currency = 0;
		ForgetProgress();
		Assert.True(ProgressManager.instance.settings.dailyChal[0].Completed);

		Host.Click(week.transform.Find("Go").gameObject);
		Host.Run(0.2f);
		Assert.Equal("3_1", Application.loadedLevelName);
		// Starting the week challenge sets these flags and active_level 5, while the loaded scene
		// is 3_1.
		Assert.True(ProgressManager.instance.settings.chalengesStart && ProgressManager.instance.settings.StartWeek && ProgressManager.instance.settings.StartMissionsCups);
		Assert.Equal(5, Levels.active_level);
		Assert.Equal("4/5", Object.FindObjectOfType<InterfaceView>().Coin.text);
		Host.Click(GameObject.Find("ToDoWindow").transform.Find("Start").gameObject);
		Host.Run(4f);
		// The car is moved to x = 100 before finishing. After the result window's Next, the week
		// bar is full.
		RaceManager.instance.car.position = new Vector3(100, 0, 0);
		Host.Step();
		RaceManager.instance.CarFinished(RaceManager.instance.car);
		Host.Run(4f);
		Host.Click(GameObject.Find("ResultWindow").transform.Find("Next").gameObject);
		Host.Run(0.2f);
		week = GameObject.Find("Week 0");
		Assert.Equal(1f, week.transform.Find("Fill").GetComponent<Image>().fillAmount);
		Host.Click(week.transform.Find("Go").gameObject);
		Host.Click(week.transform.Find("Go").gameObject);
		// 50 + 500 = 550. The second Go pays nothing.
		Assert.Equal(550, ProgressManager.instance.game.currency);

		YAdsController.watched = place => true;
		// With ads now reported as watched, Day 1's Go plays a video and then loads 3_4 with the
		// daily flags set.
		Host.Click(GameObject.Find("Day 1").transform.Find("Go").gameObject);
		Host.Run(0.2f);
		Assert.Contains(Host.Log, l => l.StartsWith("Ads: video 2"));
		Assert.Equal("3_4", Application.loadedLevelName);
		Assert.True(ProgressManager.instance.settings.StartDailt && ProgressManager.instance.settings.StartMissionsFlips);
		Assert.Equal(1, ProgressManager.instance.settings.forDailyStart);

		Host.LoadScene("Levels");
		Host.Step();
		Host.Click(GameObject.Find("Month 0").transform.Find("Go").gameObject);
		// The month challenge is not complete, so Go pays nothing and currency stays 550.
		Assert.Equal(550, ProgressManager.instance.game.currency);
	}
}
