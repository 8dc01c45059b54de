// Stand-ins for the ad services (not rebuilt): no ad is ever shown. They compile with the game.
using System;
using UnityEngine;

/// <summary>The rewarded-video service: a request is logged, no video plays, and the caller hears that none was watched.</summary>
public class YAdsController : MonoBehaviour
{
	/// <summary>How many videos unlock car 2 and car 3.</summary>
	public static int cartime_1 = 3;
	public static int cartime_2 = 3;

	/// <summary>The ad network's answer to a video: watched to its end or not. This stand-in plays none.</summary>
	public static Func<int, bool> watched = place => false;

	public static void ShowVideo(int place, string reason)
	{
		ShowVideo(place, reason, null);
	}

	public static void ShowVideo(int place, string reason, Action<bool> onClosed)
	{
		Debug.Log("Ads: video " + place + " (" + reason + ")");
		if (onClosed != null) onClosed(watched(place));
	}

	public static void ShowToast(string text)
	{
		Debug.Log("Toast: " + text);
	}
}

/// <summary>The interstitial service: nothing is ever cached.</summary>
public static class AdsWrapper
{
	public static bool ChartboostHasCachedInterstitial(string location)
	{
		return false;
	}

	public static void ChartboostShowInterstitial(string location, Action onShown, Action onClosed)
	{
	}
}
