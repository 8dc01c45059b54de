// Stand-ins for the platform services (not rebuilt): game center, analytics, notifications and the
// device's toast. Each logs what it was asked. They compile with the game.
using System;
using UnityEngine;

public static class GameCenterWrapper
{
	public enum AchievementType { MAGNAT, BERSERKER, SURVIVOR }

	/// <summary>Raised when the cloud holds a save; this stand-in has no cloud.</summary>
	public static event Action OnAvailableSaveFound;

	public static void Init()
	{
	}

	public static void SaveGameSave()
	{
		Debug.Log("GameCenter: save");
	}

	public static void ShowCloudProgress()
	{
	}

	public static void AchievementUpdate(AchievementType achievement, int value)
	{
		Debug.Log("GameCenter: " + achievement + " " + value);
	}

	public static void LeaderboardHighscoreSubmit(int score)
	{
		Debug.Log("GameCenter: highscore " + score);
	}
}

public static class AnalyticsManager
{
	public static void LogEvent(string category, string action)
	{
		LogEvent(category, action, string.Empty, -1);
	}

	public static void LogEvent(string category, string action, string label)
	{
		LogEvent(category, action, label, -1);
	}

	public static void LogEvent(string category, string action, string label, int value)
	{
		Debug.Log("Analytics: " + category + " " + action + (label == string.Empty ? string.Empty : " " + label) + (value == -1 ? string.Empty : " " + value));
	}
}

public static class NotificationsWrapper
{
	public static void ClearAll()
	{
	}
}

public static class RateUs
{
	public static bool previousSuccessLevelAndFirstWin;

	public static void ShowToastNotification(string text)
	{
		Debug.Log("Toast: " + text);
	}
}
