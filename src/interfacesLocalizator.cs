/*
 * Turns localization keys into words using the current language dictionary from
 * LocalizationManagerMTC, which is fetched in Awake and again whenever Refresh is called. The
 * public string fields hold keys that other scripts pass to GetWord, and in Start every listed
 * Text has its current content used as a key and replaced by the result.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class interfacesLocalizator : MonoBehaviour
{
    public string MoreGames;

    public string Pause;
    public string Resume;
    public string Levels;
    public string Restart;
    public string Next;
    public string Victory;
    public string Defeat;

    public string Go;
    public string Go123;

    public string LevelNum;

    public string EGYPT;
    public string POMPEI;
    public string ANTARCTICA;
    public string TRANSYLVANIA;
    public string NEMEZIDA;

    public string WinTheRace;
    public string Collected;
    public string Kills;
    public string Total;

    public string Goals;
    public string CoinsMission;
    public string KillsMission;
    public string FlipsMission;
    public string TimeMission;
    public string RamMission;
    public string ObstaclesMission;
    public string KillBossMission;
    public string PlaceMission;

    private Dictionary<string, string> database;
    public List<Text> textsToLocalize = new List<Text>();





    /// <summary>
    /// TryGetValue sets word to null when the key is missing, so a missing key logs a message and
    /// returns null, not an empty string.
    /// </summary>
    public string GetWord(string key)
    {
        string word = string.Empty;
        if (database.TryGetValue(key, out word))
        {
        }
        else
        {
            Debug.Log("Localization data base isn't contains key \"" + key + "\"");
        }
        return word;
    }


    void Awake()
    {
        Refresh();
    }
    /// <summary>
    /// Only swaps the dictionary: texts already localized in Start keep their earlier wording until
    /// they are set again.
    /// </summary>
    public void Refresh()
    {
        database = LocalizationManagerMTC.instance.currentlyLanguageDatabase;
    }

    void Start()
    {
        // Runs once. A key that is missing or maps to an empty value leaves the Text showing the
        // raw key.
        textsToLocalize.ForEach(t =>
        {
            string newText = GetWord(t.text);
            if (! string.IsNullOrEmpty(newText))
                t.text = newText;
        });
    }
}
