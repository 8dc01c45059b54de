using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// The game's language: SmartLocalization's texts in the language kept in PlayerPrefs.
/// </summary>
public class LocalizationManagerMTC
{
	private const string LanguageKey = "language";
	private static LocalizationManagerMTC _instance;

	public static LocalizationManagerMTC instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LocalizationManagerMTC();
			}
			return _instance;
		}
	}

	private LocalizationManagerMTC()
	{
		string saved = PlayerPrefs.GetString(LanguageKey, string.Empty);
		if (LanguageManager.Instance.SupportedLanguages.Contains(saved))
		{
			LanguageManager.Instance.ChangeLanguage(saved);
		}
	}

	public string currentlyLanguageCode
	{
		get { return LanguageManager.Instance.CurrentlyLoadedLanguage; }
	}

	public Dictionary<string, string> currentlyLanguageDatabase
	{
		get { return LanguageManager.Instance.LanguageDatabase; }
	}

	/// <summary>Switches to the next supported language, after the last back to the first, and keeps it; reloads the scene when asked.</summary>
	public void SaveNextAvailableLanguage(bool reloadScene)
	{
		List<string> languages = LanguageManager.Instance.SupportedLanguages;
		string next = languages[(languages.IndexOf(currentlyLanguageCode) + 1) % languages.Count];
		LanguageManager.Instance.ChangeLanguage(next);
		PlayerPrefs.SetString(LanguageKey, next);
		PlayerPrefs.Save();
		if (reloadScene)
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
}
