/*
 * Loads the scenes from Scenes.RegisterGame and drives GameManager in two ways: direct state
 * changes and Escape key presses. The tests check the music, pause and time scale of each state,
 * and scene loading with and without the preloader. They also check reward videos, the text drawn
 * on focus, the one-time reward for a first Facebook login and saved restored purchases. The
 * Escape test walks through several scenes in turn, so each step depends on the scene the last one
 * reached.
 */
using System;
using System.Reflection;
using Facebook;
using UnityEngine;
using Xunit;

/// <summary>GameManager and the Escape key over the scenes that the examples build.</summary>
public class GameTests : EngineTest
{
	public GameTests()
	{
		Scenes.RegisterGame();
	}

	[Fact]
	public void GameManager_StatesDriveMusicPauseAndSaving_AndLoadLevelPassesThePreloader()
	{
		Host.LoadScene("Levels");
		// A short run lets the scene start, so GameManager.instance exists and the progress is
		// already saved.
		Host.Run(0.05f);
		GameManager game = GameManager.instance;
		Assert.True(Audio.isBackgroundMusicPlaying);
		Assert.True(PlayerPrefs.HasKey("progress_game"));
		game.OnStateChange(GameManager.gameState.ToDoList);
		Assert.False(Audio.isBackgroundMusicPlaying);
		game.OnStateChange(GameManager.gameState.Race);
		// Pause sets timeScale to 0 and pauses both background and effect audio. Going back to
		// Race undoes both.
		game.OnStateChange(GameManager.gameState.Pause);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Audio.pausedBackground && Audio.paused);
		game.OnStateChange(GameManager.gameState.Race);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Audio.pausedBackground || Audio.paused);
		game.OnStateChange(GameManager.gameState.Pause);
		// PrevState returns to the state before the pause, here Race, and unpauses as Race does.
		game.OnStateChange(GameManager.gameState.PrevState);
		Assert.Equal(GameManager.gameState.Race, game.currentState);
		Assert.False(Time.timeScale == 0f || Audio.paused);

		// By default the load goes through the preloader: the target waits in
		// MainPreloaderScript.nextScene and is loaded, and cleared, one step later.
		game.LoadLevel("CarSelect");
		Assert.Equal("CarSelect", MainPreloaderScript.nextScene);
		Host.Step();
		Assert.Equal("CarSelect", Application.loadedLevelName);
		Assert.Null(MainPreloaderScript.nextScene);
		// Passing false loads without the preloader, so nextScene stays null.
		game.LoadLevel("Levels", false);
		Assert.Null(MainPreloaderScript.nextScene);
		Host.Step();
		Assert.Equal("Levels", Application.loadedLevelName);

		bool? watched = null;
		// With ads reporting unwatched, the callback gets false at once and a single
		// NoVideoAvailable appears.
		game.ShowSpilVideo(true, ok => watched = ok);
		Assert.False(watched);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<NoVideoAvailable>());
		YAdsController.watched = place => true;
		game.ShowSpilVideo(false, ok => watched = ok);
		Assert.True(watched);
		Assert.Contains(Host.Log, l => l.StartsWith("Ads: video 2"));

		// Gaining focus draws an empty GUI label that is gone 0.1 seconds later.
		Host.ApplicationFocus(true);
		Host.Step();
		Assert.Contains(string.Empty, Host.GuiTexts);
		Host.Run(0.1f);
		Assert.DoesNotContain(string.Empty, Host.GuiTexts);
	}

	[Fact]
	public void GameManager_PaysTheFirstFacebookLoginOnce_AndKeepsRestoredPurchases()
	{
		Host.LoadScene("Levels");
		Host.Run(0.05f);
		FB.Logout();
		FBManager.Init();
		// The first login pays 500 coins and stores the user id. The second login pays nothing, so
		// currency stays 500.
		FBManager.LogIn();
		Assert.Equal(500, ProgressManager.instance.game.currency);
		Assert.Equal(FB.userIdSetting, ProgressManager.instance.facebook.fb_id);
		FBManager.LogIn();
		Assert.Equal(500, ProgressManager.instance.game.currency);

		FieldInfo restore = typeof(InAppManager).GetField("OnRestoreSkuOrderDate", BindingFlags.Static | BindingFlags.NonPublic);
		((Action<string, string, string>)restore.GetValue(null))("com.example.car", "order", "date");
		ForgetProgress();
		Assert.Contains("com.example.car", ProgressManager.instance.purchases);
		FB.Logout();
	}

	[Fact]
	public void Escape_ClosesTheTopPopup_GoesBack_PausesOrStartsTheRace_OrQuitsOnASecondPress()
	{
		Host.LoadScene("Levels");
		Host.Run(0.05f);
		GameObject.Find("Levels").transform.Find("Fortune").gameObject.SetActive(true);
		GameObject.Find("Windows").transform.Find("NoCupsPanel").gameObject.SetActive(true);
		// Fortune closes before NoCupsPanel, even though it was opened first. With both closed,
		// Escape goes back to Locations.
		Host.PressKey(KeyCode.Escape);
		Assert.True(GameObject.Find("Fortune") == null && GameObject.Find("NoCupsPanel") != null);
		Host.PressKey(KeyCode.Escape);
		Assert.True(GameObject.Find("NoCupsPanel") == null);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("Locations", Application.loadedLevelName);

		ProgressManager.instance.levels.active_level = 1;
		Host.LoadScene("1_1");
		Host.Step();
		Host.PressKey(KeyCode.Escape);
		Assert.Equal(GameManager.gameState.StartCounting, GameManager.instance.currentState);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal(GameManager.gameState.Pause, GameManager.instance.currentState);
		RaceManager.instance.CarFinished(RaceManager.instance.car);
		// Once the car has finished, Escape returns to the level map.
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.Equal("Levels", Application.loadedLevelName);

		Host.LoadScene("CarSelect");
		Host.Step();
		GameObject.Find("CarSelect").transform.Find("LockedWindow").gameObject.SetActive(true);
		Host.PressKey(KeyCode.Escape);
		Assert.True(GameObject.Find("LockedWindow") == null);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("Levels", Application.loadedLevelName);

		Host.LoadScene("ShopNew 2");
		Host.Step();
		// The first Escape in the shop closes the tutorial and records tutorShop as 1.
		Host.PressKey(KeyCode.Escape);
		Assert.True(GameObject.Find("Tutorial") == null);
		Assert.Equal(1, ProgressManager.instance.tutorial.tutorShop);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("CarSelect", Application.loadedLevelName);

		Host.Step();
		// From CarSelect, Escape goes to Levels, and from there to Locations.
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.Equal("Locations", Application.loadedLevelName);
		Host.PressKey(KeyCode.Escape);
		Assert.Contains("Toast: Are you sure you want to quit the game?", Host.Log);
		// A press 1.3 seconds after the toast acts as a first press again. Only the press right
		// after it quits.
		Host.Run(1.3f);
		Host.PressKey(KeyCode.Escape);
		Assert.False(Host.QuitRequested);
		Host.PressKey(KeyCode.Escape);
		Assert.True(Host.QuitRequested);
	}
}
