/*
 * The first read of instance loads the PriceConfig asset from Resources and caches it; without the
 * asset, a new instance holding the field defaults below is used. Prices are display strings
 * rather than numbers, grouped by the product they belong to.
 */
using System;
using UnityEngine;

/// <summary>
/// Prices and rewards, a settings asset loaded from Resources like InAppSettings; without the asset
/// the defaults below are used.
/// </summary>
public class PriceConfig : ScriptableObject
{
	private const string AssetName = "PriceConfig";
	private static PriceConfig _instance;

	[Serializable]
	public class Facebook
	{
		public int FirstLoginReward = 500;
	}

	[Serializable]
	public class Currency
	{
		public string coinsPack2DefaultPrice = "$0.99";
		public string coinsPack3DefaultPrice = "$1.99";
		public string coinsPack4DefaultPrice = "$4.99";
		public string coinsPack5DefaultPrice = "$9.99";
	}

	[Serializable]
	public class LevelsGallery
	{
		public string openAllDefaultPrice = "$2.99";
	}

	[Serializable]
	public class CarPrices
	{
		public string car3DefaultPrice = "$2.99";
		public string car3DiscPrice = "$1.99";
		public string car4DefaultPrice = "$3.99";
		public string car4DicsPrice = "$2.99";
	}

	[Serializable]
	public class Energy
	{
		public string fuelPack5DefaultPrice = "$1.99";
	}

	[Serializable]
	public class Timers
	{
		public int resultBonusPercents = 100;
	}

	public Facebook facebook = new Facebook();
	public Currency currency = new Currency();
	public LevelsGallery levelsGallery = new LevelsGallery();
	public CarPrices carPrices = new CarPrices();
	public Energy energy = new Energy();
	public Timers timers = new Timers();

	public static PriceConfig instance
	{
		get
		{
			// Unity's overloaded null check also counts a destroyed instance as missing, so the
			// asset is loaded again.
			if (_instance == null)
			{
				// The as cast yields null when the asset is missing or of another type, which
				// leads to CreateInstance.
				_instance = Resources.Load(AssetName) as PriceConfig;
				if (_instance == null)
				{
					_instance = ScriptableObject.CreateInstance<PriceConfig>();
				}
			}
			return _instance;
		}
	}
}
