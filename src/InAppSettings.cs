/*
 * Maps each purchase kind to a store product ID string and a fallback display price, held in one
 * shared settings asset. The instance property loads that asset from Resources once and caches it,
 * or builds a fresh object carrying the field defaults when no asset is found. GetDefaultPrice
 * uses GetSKU to look up a price saved in PlayerPrefs under the product ID, and only falls back to
 * PriceConfig values when none is saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class InAppSettings : ScriptableObject {
	/// <summary>
	/// Each value has a same-named ID field below; a new value needs a case in GetSKU and
	/// GetDefaultPrice and an entry in GetAllSKU, or it gets null or is left out of the list.
	/// </summary>
	public enum Purchases {
		Moneytier1,
		Moneytier2,
		Moneytier3,
		Moneytier4,
		OpenAllLevelsIOS,
		OpenAllLevelsAnd,
		CarAlianAnd,
		CarAlianIOS,
		CarAlianDisc,
		CarDragon,
		CarDragonDisc,
		UnlimitedFuel,
		Megapack,

	}

	private const string 		ISNSettingsAssetName 	= "InAppSettings";
	private const string 		ISNSettingsPath 		= "Scripts/In-App/Resources";
	private const string 		ISNSettingsAssetExtension 	= ".asset";

	private static InAppSettings      			        _instance;

	public string Base64KeyAndroid = "YOUR_BASE64_PUBLIC_KEY";

	public string Moneytier1       		= "com.selrinex.mtc.coinstier1";
	public string Moneytier2       		= "com.selrinex.mtc.coinstier2";
	public string Moneytier3       		= "com.selrinex.mtc.coinstier3";
	public string Moneytier4       		= "com.selrinex.mtc.coinstier4";
	public string OpenAllLevelsIOS 		= "com.selrinex.mtc.unlockalllevels";
	public string OpenAllLevelsAnd 		= "com.selrinex.mtc.openalllevels";
	public string CarAlianAnd      		= "com.selrinex.mtc.car"; //and sku
	public string CarAlianIOS      		= "com.selrinex.mtc.car.alien"; //ios sku
	public string CarAlianDisc     		= "com.lorvizo.mtc.cardiscount"; //alien car discount sku
	public string CarDragon        		= "com.lorvizo.car2"; //dragon car
	public string CarDragonDisc    		= "com.lorvizo.mtc.car2discount"; //discount dragon car
	public string UnlimitedFuel    		= "com.selrinex.mtc.unlimitedfuel";
	public string Megapack        		= "com.selrinex.mtc.megapack"; 

	public List<string> nonConsumable 	= new List<string>();

	public static InAppSettings instance {
		get {
			// Resources.Load runs only while the cache is empty, so later calls reuse the same
			// object.
			if(_instance == null) {
				
				// The `as` cast gives null when the loaded object is not an InAppSettings, which
				// then takes the CreateInstance path.
				_instance =  ((object)Resources.Load(ISNSettingsAssetName)) as InAppSettings;
				
				if (_instance == null) {
					_instance = ScriptableObject.CreateInstance<InAppSettings>();
				}
			}
			
			return _instance;
		}
	}

	/// <summary>
	/// A saved string keyed by the product ID wins, so a stored price overrides every default here.
	/// With none saved, Moneytier1 returns coinsPack2DefaultPrice: each tier reads the next pack's
	/// price. The Android and iOS variants share one price.
	/// </summary>
	public string GetDefaultPrice(Purchases purch) {
		string x = GetSKU(purch);
		if(PlayerPrefs.HasKey(x))
			return PlayerPrefs.GetString(x);
		switch (purch) {
		case Purchases.Moneytier1:
			return PriceConfig.instance.currency.coinsPack2DefaultPrice;
		case Purchases.Moneytier2:
			return PriceConfig.instance.currency.coinsPack3DefaultPrice;
		case Purchases.Moneytier3:
			return PriceConfig.instance.currency.coinsPack4DefaultPrice;
		case Purchases.Moneytier4:
			return PriceConfig.instance.currency.coinsPack5DefaultPrice;
		case Purchases.OpenAllLevelsAnd:
		case Purchases.OpenAllLevelsIOS:
			return PriceConfig.instance.levelsGallery.openAllDefaultPrice;
		case Purchases.CarAlianAnd:
		case Purchases.CarAlianIOS:
			return PriceConfig.instance.carPrices.car3DefaultPrice;
		case Purchases.CarAlianDisc :
			return PriceConfig.instance.carPrices.car3DiscPrice;
		case Purchases.CarDragon :
			return PriceConfig.instance.carPrices.car4DefaultPrice;
		case Purchases.CarDragonDisc :
			return PriceConfig.instance.carPrices.car4DicsPrice;
		case Purchases.UnlimitedFuel :
			return PriceConfig.instance.energy.fuelPack5DefaultPrice;
		case Purchases.Megapack :
			return "$8.00";
		}
		// Every enum value has a case above, so this is reached only for an integer cast to an
		// undefined value.
		return null;
	}

	/// <summary>
	/// Returns the field's current value, so an ID edited on the asset changes what every caller
	/// uses.
	/// </summary>
	public string GetSKU(Purchases purch) {
		switch (purch) {
		case Purchases.Moneytier1: 
			return Moneytier1;
		case Purchases.Moneytier2:
			return Moneytier2;
		case Purchases.Moneytier3: 
			return Moneytier3;
		case Purchases.Moneytier4: 
			return Moneytier4;
		case Purchases.OpenAllLevelsIOS:
			return OpenAllLevelsIOS;
		case Purchases.OpenAllLevelsAnd:
			return OpenAllLevelsAnd;
		case Purchases.CarAlianAnd:
			return CarAlianAnd;
		case Purchases.CarAlianIOS:
			return CarAlianIOS;
		case Purchases.CarDragon:
			return CarDragon;
		case Purchases.UnlimitedFuel:
			return UnlimitedFuel;
		case Purchases.CarAlianDisc:
			return CarAlianDisc;
		case Purchases.CarDragonDisc:
			return CarDragonDisc;
		case Purchases.Megapack:
			return Megapack;
		}
		return null;
	}

	/// <summary>
	/// Builds a new list on each call with all 13 IDs, including both platform variants. Its order
	/// differs from the enum (CarDragon comes before CarAlianDisc), so a list index is not an enum
	/// ordinal.
	/// </summary>
	public List<string> GetAllSKU(){
		List<string> sku = new List<string>();
		sku.Add(Moneytier1);
		sku.Add(Moneytier2);
		sku.Add(Moneytier3);
		sku.Add(Moneytier4);
		sku.Add(OpenAllLevelsIOS);
		sku.Add(OpenAllLevelsAnd);
		sku.Add(CarAlianAnd);
		sku.Add(CarAlianIOS);
		sku.Add(CarDragon);
		sku.Add(CarAlianDisc);
		sku.Add(CarDragonDisc);
		sku.Add(UnlimitedFuel);
		sku.Add(Megapack);
		return sku;
	}
}
