/*
 * Makes a language call on Awake and shows the current language code; OnNext reloads the scene so
 * Awake runs again.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class TestLocalization : MonoBehaviour
{
    public Text t;

    void Awake()
    {
        LocalizationManagerMTC.instance.SaveNextAvailableLanguage(false);
        t.text = LocalizationManagerMTC.instance.currentlyLanguageCode;
    }

    public void OnNext()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
