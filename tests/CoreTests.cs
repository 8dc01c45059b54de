/*
 * Checks two game singletons against the fresh PlayerPrefs that EngineTest gives each test.
 * InAppSettings maps every purchase to a store code and a fallback price, and a price saved under
 * that code replaces the fallback. The localization test loads the "TestLocalization" scene before
 * each race scene and checks that the race scene's texts follow the language it shows.
 */
using System;
using System.Linq;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : EngineTest
{
	[Fact]
	public void InAppSettings_GivesEachPurchaseItsCode_AndASavedPriceWinsOverTheFallback()
	{
		InAppSettings settings = InAppSettings.instance;
		Assert.Equal("com.lorvizo.car2", settings.GetSKU(InAppSettings.Purchases.CarDragon));
		Assert.Equal("$3.99", settings.GetDefaultPrice(InAppSettings.Purchases.CarDragon));
		Assert.Equal("$8.00", settings.GetDefaultPrice(InAppSettings.Purchases.Megapack));
		// A cast to 99 gives a value outside the enum, which gets null instead of a price.
		Assert.Null(settings.GetDefaultPrice((InAppSettings.Purchases)99));
		// The saved price is stored under the purchase's SKU string, so writing this key turns
		// CarDragon's answer from "$3.99" into "$5.49".
		PlayerPrefs.SetString("com.lorvizo.car2", "$5.49");
		Assert.Equal("$5.49", settings.GetDefaultPrice(InAppSettings.Purchases.CarDragon));

		InAppSettings.Purchases[] all = (InAppSettings.Purchases[])Enum.GetValues(typeof(InAppSettings.Purchases));
		Assert.All(all, p => Assert.NotNull(settings.GetDefaultPrice(p)));
		// Both sides are sorted first, so GetAllSKU may list the codes in any order. The next line
		// also requires that no two purchases share a code.
		Assert.Equal(all.Select(settings.GetSKU).OrderBy(s => s), settings.GetAllSKU().OrderBy(s => s));
		Assert.Equal(all.Length, settings.GetAllSKU().Distinct().Count());
	}

	[Fact]
	public void Localization_TextsFollowTheLanguage_AndNextLanguageCycles()
	{
		Scenes.RegisterGame();
		Scenes.RegisterDemos();
		Host.LoadScene("TestLocalization");
		Host.Step();
		// The Language label shows the code in use: "de" after this first load and "en" after the
		// second.
		Assert.Equal("de", GameObject.Find("Language").GetComponent<Text>().text);
		Host.LoadScene("1_1");
		Host.Step();
		Transform windows = GameObject.Find("Windows").transform;
		Assert.Equal("WEITER", windows.Find("PauseWindow/Resume").GetComponent<Text>().text);
		Assert.Equal("NIEDERLAGE", windows.Find("ResultWindow/Defeat").GetComponent<Text>().text);
		Assert.Equal("LOS!", UnityEngine.Object.FindObjectOfType<InterfaceView>().GoSprite.text);

		Host.LoadScene("TestLocalization");
		Host.Step();
		Assert.Equal("en", GameObject.Find("Language").GetComponent<Text>().text);
		Host.LoadScene("1_1");
		Host.Step();
		Assert.Equal("RESUME", GameObject.Find("Windows").transform.Find("PauseWindow/Resume").GetComponent<Text>().text);

		// With both singletons dropped, the manager has to read the saved language again, and it
		// must still be the "en" from the second load.
		ForgetLanguage();
		PlayerPrefs.Save();
		Assert.Equal("en", LocalizationManagerMTC.instance.currentlyLanguageCode);
	}
}
