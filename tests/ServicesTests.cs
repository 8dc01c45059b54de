/*
 * Checks each standalone service on its own: loss records in PlayerPrefs, downloads from a local
 * HTTP server, the no-video window, the ad wrappers, the audio file list and a settings asset
 * loaded from Resources. Asserts after Host.Reset check values expected to outlast it.
 */
using System;
using System.Text;
using FENROVEX;
using UnityEngine;
using Xunit;

public class ServicesTests : EngineTest
{
	[Fact]
	public void LevelBooster_RecordsLossesOnce_AWinClearsOne_AndTheyAreSaved()
	{
		// A repeated loss is stored once, with entries written as pack_level and joined by "|". A
		// win removes only its own entry, and a win on an unrecorded level changes nothing.
		LevelBooster.LevelLose(1, 3);
		LevelBooster.LevelLose(2, 5);
		LevelBooster.LevelLose(2, 5);
		Host.Reset();
		Assert.Equal("1_3|2_5", PlayerPrefs.GetString("LEVEL_LOSE"));
		Assert.True(LevelBooster.IsPreviousLost(2, 5));

		LevelBooster.LevelWin(2, 5);
		LevelBooster.LevelWin(4, 4);
		Assert.False(LevelBooster.IsPreviousLost(2, 5));
		Assert.True(LevelBooster.IsPreviousLost(1, 3));
		Assert.Equal("1_3", PlayerPrefs.GetString("LEVEL_LOSE"));
	}

	[Fact]
	public void DownloadManager_HandsTheTextToTheCallback_AndAnEmptyAnswerOnlyLogs()
	{
		using (LocalServer server = new LocalServer(path => path.EndsWith("settings.json") ? Encoding.UTF8.GetBytes("{\"fuel\":5}") : null))
		{
			WWW.hosts["config-tool.example"] = server.Address;
			new GameObject("example").AddComponent<DownloadManagerExample>();
			Host.Step();
			Host.ClickGui("Start");
			Assert.True(Host.RunUntil(() => Host.Log.Contains("Downloaded = {\"fuel\":5}")));

			object answer = null;
			DownloadManager.InitWithUrl("http://config-tool.example/missing", r => answer = r);
			Assert.True(Host.RunUntil(() => Host.Log.Contains("404 Not Found")));
			Host.Run(0.5f);
			Assert.Null(answer);
		}
	}

	[Fact]
	public void NoVideoAvailable_OneWindowAtATime_ContentAFrameLater_CloseRunsTheCallback()
	{
		Scenes.RegisterGame();
		string called = null;
		// Two Show calls leave a single window that keeps the second callback. Its content appears
		// on the second frame, not the first.
		NoVideoAvailable.Show(() => called = "first");
		NoVideoAvailable.Show(() => called = "second");
		NoVideoAvailable window = Assert.Single(UnityEngine.Object.FindObjectsOfType<NoVideoAvailable>());
		Host.Step();
		Assert.False(window.content.activeSelf);
		Host.Step();
		Assert.True(window.content.activeSelf);

		// Close runs that callback and destroys the window, as Unity's == null shows. After that,
		// Show with no callback opens a new window.
		Host.Click(GameObject.Find("CanvasNoVideo(Clone)/Content/Close"));
		Host.Step();
		Assert.Equal("second", called);
		Assert.True(window == null);
		NoVideoAvailable.Show();
		Assert.Single(UnityEngine.Object.FindObjectsOfType<NoVideoAvailable>());
	}

	[Fact]
	public void AdMob_AndroidInstanceIsKeptUntilCleared_AndTheAdCallsDoNothing()
	{
		// The getter keeps its instance until it is set to null and then makes a new one. The ad
		// calls log nothing and report no interstitial loaded.
		AdMob_Android first = AdMob_Android.instance;
		Assert.Same(first, AdMob_Android.instance);
		AdMob_Android.instance = null;
		Assert.NotSame(first, AdMob_Android.instance);

		AdMob_Android.Init("banner", "interstitial");
		AdMob_Android.InterstisialShow();
		AdMob_IOS.InitForTest(new[] { "device" });
		AdMob_IOS.BannerShow();
		Assert.False(AdMob_Android.AdMobInterstisialIsLoaded);
		Assert.Empty(Host.Log);
	}

	[Fact]
	public void AudioSerialization_ListsTheFilesInOrder_DuplicatesKept()
	{
		// Entries keep the order they were added in, and duplicates are kept.
		AudioSerialization list = new AudioSerialization();
		list.AddAudio("car_gas", "Audio/car_gas.wav");
		list.AddAudio("car_gas", "Audio/car_gas.wav");
		list.AddAudio("game_start", "Audio/game_start.wav");
		Assert.Equal(new[] { "car_gas", "car_gas", "game_start" }, list.files.ConvertAll(f => f.fileName));
		Assert.Equal("Audio/game_start.wav", list.files[2].fullPath);
	}

	[Fact]
	public void CollorForParallax_IsLoadedFromResources_AndKept()
	{
		// The asset registered in Resources is what instance returns, and its data is still there
		// after Host.Reset.
		CollorForParallax asset = ScriptableObject.CreateInstance<CollorForParallax>();
		asset.Location.Add(new CollorForParallax.Currency { ColorBoss1Top = Color.red });
		Host.RegisterResource("CollorForParallax", asset);
		Assert.Same(asset, CollorForParallax.instance);
		Host.Reset();
		Assert.Equal(Color.red, CollorForParallax.instance.Location[0].ColorBoss1Top);
	}
}
