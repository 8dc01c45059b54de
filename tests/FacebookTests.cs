using System;
using System.Collections;
using System.Reflection;
using Facebook;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>FBManager through the test screen and the level map's avatars, over the sign-in stand-in.</summary>
public class FacebookTests : EngineTest
{
	/// <summary>The SDK's and FBManager's static state starts empty, as on a fresh start of the game.</summary>
	public FacebookTests()
	{
		typeof(FB).GetProperty("IsInitialized").SetValue(null, false);
		FB.Logout();
		FB.scores.Clear();
		FB.posts.Clear();
		FBManager.users.Clear();
		FBManager.usersCanBeat.Clear();
		foreach (string field in new[] { "userScores", "appScores" })
			((IDictionary)typeof(FBManager).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
		typeof(FBManager).GetField("lastSubmitedScore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
	}

	static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

	static void Tap(string button)
	{
		Host.Click(GameObject.Find(button));
		Host.Step();
	}

	[Fact]
	public void FBManager_FromTheTestScreen_InitLogInScoresDeletePostAndTheProfileImage()
	{
		Scenes.RegisterDemos();
		Host.LoadScene("testFBScores");
		Host.Step();
		// Ann is seeded before login, so loading app scores yields two users: the player and Ann.
		FB.scores["200"] = ("Ann", 101);
		Tap("Init");
		Assert.Contains("Inited", Host.Log);
		Tap("Log In");
		Assert.Contains("Logged True", Host.Log);
		Assert.Equal(101, FB.scores[FB.userIdSetting].score);
		Assert.Contains("app scores loaded True", Host.Log);
		Assert.Equal(2, FBManager.users.Count);

		FBManager.SubmitScore(105);
		// After 105 is submitted, Ann at 101 is the one user listed as beatable.
		Assert.Equal("200", Assert.Single(FBManager.usersCanBeat).UserID);
		Tap("Submit Score");
		// The test button submits a score that the test expects between 10 and 99. Random is
		// seeded, so the value repeats from run to run.
		Assert.InRange(FB.scores[FB.userIdSetting].score, 10, 99);
		Assert.Contains("user score submitted True", Host.Log);
		Tap("Load User Scores");
		// Concatenating a bool gives "True" or "False", so the expected log line is "user scores
		// loadedTrue", with no space.
		Assert.Contains("user scores loaded" + true, Host.Log);
		Tap("Delete Score");
		Assert.False(FB.scores.ContainsKey(FB.userIdSetting));
		Assert.Equal(0, FBManager.users.Find(u => u.isMe).Score);
		bool posted = false;
		FBManager.OnPostComplete += ok => posted = ok;
		Tap("Post");
		Assert.Equal("CONGRATULATIONS! I have reached level 3 playing Mad Truck Challenge!", Assert.Single(FB.posts));
		Assert.True(posted);

		// The server answers only the player's picture path and gives a 404 for anything else.
		using (LocalServer server = new LocalServer(path => path == "/" + FB.userIdSetting + "/picture" ? Png : null))
		{
			WWW.hosts["graph.facebook.com"] = server.Address;
			Tap("Load Image");
			// RunUntil keeps stepping the host and reports whether the texture was set.
			Assert.True(Host.RunUntil(() => GameObject.Find("Picture").GetComponent<RawImage>().texture != null));
			Assert.Equal(1, GameObject.Find("Picture").GetComponent<RawImage>().texture.width);
		}

		FB.Logout();
		// After logout the same button logs a failed load.
		Tap("Load User Scores");
		Assert.Contains("user scores loaded" + false, Host.Log);
	}

	[Fact]
	public void FBAvatarsManager_PlacesFriendsOnTheSlotsOfTheirScores_AndAMoveLeavesTheOldSlot()
	{
		Scenes.RegisterGame();
		FB.Init(() => { });
		FB.Login("", r => { });
		FB.scores["200"] = ("Ann", 103);
		// A red 2x2 texture lets the test tell, by one pixel, that the avatar shows Ann's own
		// image.
		FBUserScore ann = new FBUserScore { UserID = "200", Score = 103, AppID = FB.AppId, image = Filled(2, Color.red) };
		FBManager.users.Add(ann);
		Host.LoadScene("Levels");
		Host.Step();
		FBAvatarsManager map = UnityEngine.Object.FindObjectOfType<FBAvatarsManager>();
		// The slot name shows that score 103 belongs to pack 1, level 3, on avatar 3. Score 205
		// belongs on avatar 14.
		FBAvatarsManager.FBAvatarHolder low = map.avatars.Find(a => a.number == 3), high = map.avatars.Find(a => a.number == 14);
		Assert.Same(low.go.transform.parent, GameObject.Find("Slot 1-3").transform);
		Assert.True(low.go.activeSelf && low.frameOver.activeSelf);
		Assert.Equal(Color.red, ((Texture2D)low.rawImage.texture).GetPixel(0, 0));
		Assert.False(high.go.activeSelf);

		FB.scores["200"] = ("Ann", 205);
		FBManager.LoadAppScores();
		Host.Step();
		Assert.True(high.go.activeSelf);
		Assert.Equal(Color.red, ((Texture2D)high.rawImage.texture).GetPixel(0, 0));
		// When Ann moves, the parent slot of her old avatar is hidden.
		Assert.False(low.go.transform.parent.gameObject.activeSelf);
		FB.Logout();
	}
}
