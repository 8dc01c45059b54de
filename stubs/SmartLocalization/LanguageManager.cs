// Plain stand-in for the SmartLocalization plug-in (written from the game's calls, not its maker's
// code): the texts of one language at a time, read from the language files that the game ships in
// Resources/Localization (Languages lists the codes, Language.<code> holds the texts).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;

		public static LanguageManager Instance
		{
			get { return instance ?? (instance = new LanguageManager()); }
		}

		LanguageManager()
		{
			TextAsset list = Resources.Load<TextAsset>("Localization/Languages");
			SupportedLanguages = list == null ? new List<string>() : JsonConvert.DeserializeObject<List<string>>(list.text);
			if (SupportedLanguages.Count > 0) ChangeLanguage(SupportedLanguages[0]);
		}

		public List<string> SupportedLanguages { get; private set; }
		public string CurrentlyLoadedLanguage { get; private set; }
		public Dictionary<string, string> LanguageDatabase { get; private set; } = new Dictionary<string, string>();

		public bool ChangeLanguage(string languageCode)
		{
			TextAsset file = Resources.Load<TextAsset>("Localization/Language." + languageCode);
			if (file == null) return false;
			LanguageDatabase = JsonConvert.DeserializeObject<Dictionary<string, string>>(file.text);
			CurrentlyLoadedLanguage = languageCode;
			return true;
		}

		/// <summary>The text under the key in the current language, or null when it has none.</summary>
		public string GetTextValue(string key)
		{
			return LanguageDatabase.TryGetValue(key, out string text) ? text : null;
		}
	}
}
