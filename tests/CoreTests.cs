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
		PlayerPrefs.SetString("com.lorvizo.car2", "$5.49");
		Assert.Equal("$5.49", settings.GetDefaultPrice(InAppSettings.Purchases.CarDragon));

		InAppSettings.Purchases[] all = (InAppSettings.Purchases[])Enum.GetValues(typeof(InAppSettings.Purchases));
		Assert.All(all, p => Assert.NotNull(settings.GetDefaultPrice(p)));
		Assert.Equal(all.Select(settings.GetSKU).OrderBy(s => s), settings.GetAllSKU().OrderBy(s => s));
		Assert.Equal(all.Length, settings.GetAllSKU().Distinct().Count());
	}

	[Fact]
	public void Localization_TextsFollowTheLanguage_AndNextLanguageCycles()
	{
		Host.RegisterScene("TestLocalization", () =>
		{
			Text code = Make<Text>("code");
			Make<TestLocalization>("test").t = code;
			interfacesLocalizator localizator = Make<interfacesLocalizator>("hud");
			localizator.Go123 = "GO";
			foreach (string key in new[] { "RESUME", "NO SUCH KEY" })
				localizator.textsToLocalize.Add(Make<Text>(key));
			localizator.textsToLocalize.ForEach(t => t.text = t.name);
		});
		Host.LoadScene("TestLocalization");
		Host.Step();
		Assert.Equal("de", GameObject.Find("code").GetComponent<Text>().text);
		Assert.Equal("WEITER", GameObject.Find("RESUME").GetComponent<Text>().text);
		Assert.Equal("NO SUCH KEY", GameObject.Find("NO SUCH KEY").GetComponent<Text>().text);
		Assert.Equal("LOS!", UnityEngine.Object.FindObjectOfType<interfacesLocalizator>().GetWord("GO"));

		UnityEngine.Object.FindObjectOfType<TestLocalization>().OnNext();
		Host.Step();
		Host.Step();
		Assert.Equal("en", GameObject.Find("code").GetComponent<Text>().text);
		Assert.Equal("RESUME", GameObject.Find("RESUME").GetComponent<Text>().text);

		ForgetLanguage();
		PlayerPrefs.Save();
		Assert.Equal("en", LocalizationManagerMTC.instance.currentlyLanguageCode);
	}
}
