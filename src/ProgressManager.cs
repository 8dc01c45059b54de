/*
 * Holds the player's progress as one shared object, built and loaded on the first use of instance.
 * The levels live in their own Levels object and everything else in one private record. Load
 * replaces either one with the JSON stored under its PlayerPrefs key when that key is present, and
 * notes whether any stored progress was found. Save writes one of the two back and flushes
 * PlayerPrefs. OpenNextLevel and SetNextLevelAsCurrent move the unlocks and the active level
 * forward, and neither of them saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs as two JSON records: the levels, and the rest (game,
/// settings, tutorial, facebook, review, cars, purchases). Fields named p_ are the stored values
/// behind the properties without the prefix.
/// </summary>
public class ProgressManager : ProgressBase<ProgressManager>
{
	public enum SaveType { Game, Levels }

	/// <summary>
	/// Both keys must stay as they are, or stored progress is not found and Load keeps the
	/// defaults.
	/// </summary>
	private const string GameKey = "progress_game";
	private const string LevelsKey = "progress_levels";
	public const int PacksCount = 5;
	public const int LevelsInPack = 12;
	public const int CarsCount = 5;

	[Serializable]
	public class Statistics
	{
		public int coinsEarned;
	}

	[Serializable]
	public class Game
	{
		public int currency;
		public bool[] boughtCars = { true, false, false, false, false };
		public int activeCar;
		public int RealActiveCar;
		public int freespins;
		public bool loseBoss;
		public int losePodryad;
		public bool TurnireShowed;
		public bool useBoosterVideo;
		public bool activeLevelSelected;
		public Statistics statistics = new Statistics();
		/// <summary>
		/// Not written to JSON: Load sets it again on each start from whether either key existed.
		/// </summary>
		[NonSerialized] public bool foundProgress;
	}

	[Serializable]
	public class Level
	{
		public bool isOpen;
		public bool isComplete;
		public bool isFirstPlace;
		public bool isMissionWin;
	}

	/// <summary>Levels 1 to 12 sit at their own index; index 0 is unused.</summary>
	[Serializable]
	public class Pack
	{
		public bool isOpen;
		public Level[] _level = NewLevels();

		private static Level[] NewLevels()
		{
			// Sized LevelsInPack + 1 so that level numbers index the array directly; Level(n)
			// takes n from 0 to 12, and any other n throws IndexOutOfRangeException.
			Level[] levels = new Level[LevelsInPack + 1];
			for (int i = 0; i < levels.Length; i++)
			{
				levels[i] = new Level();
			}
			return levels;
		}

		public Level Level(int n)
		{
			return _level[n];
		}

		/// <summary>The active level of this pack.</summary>
		public Level Level()
		{
			// Reads the shared instance's active_level, not anything of this pack, so on a pack
			// other than the active one it gives that pack's entry at the active level's number.
			return _level[instance.levels.active_level];
		}
	}

	[Serializable]
	public class Levels
	{
		public Pack[] packs = NewPacks();
		public byte active_pack = 1;
		public byte active_level = 1;
		public int animatedCups;

		private static Pack[] NewPacks()
		{
			Pack[] packs = new Pack[PacksCount + 1];
			for (int i = 0; i < packs.Length; i++)
			{
				packs[i] = new Pack();
			}
			// Only pack 1 and its level 1 start open; every other pack and level stays closed
			// until OpenNextLevel opens it.
			packs[1].isOpen = true;
			packs[1]._level[1].isOpen = true;
			return packs;
		}

		public Pack Pack(int n)
		{
			return packs[n];
		}

		public Pack Pack()
		{
			return packs[active_pack];
		}
	}

	[Serializable]
	public class Challenge
	{
		public ChallengesItem.MissionType MT;
		public ChallengesItem.RewardType RT;
		public int kilkist;
		public int revard;
		public int collectedCoins;
		public int collectedCup;
		public int killEnemy;
		public int makeFlip;
		public bool Completed;

		public Challenge()
		{
		}

		public Challenge(ChallengesItem.MissionType mission, int count, ChallengesItem.RewardType reward, int amount)
		{
			MT = mission;
			kilkist = count;
			RT = reward;
			revard = amount;
		}
	}

	[Serializable]
	public class Settings
	{
		public bool isTilt;
		public bool isLeftHanded;
		public bool isExtraControlls;
		public bool chalengesStart;
		public bool StartDailt;
		public bool StartWeek;
		public bool StartMonth;
		public bool StartMissionsCoin;
		public bool StartMissionsCups;
		public bool StartMissionsFlips;
		public bool StartMissionsKils;
		public int forDailyStart;
		public Challenge[] dailyChal =
		{
			new Challenge(ChallengesItem.MissionType.Coins, 100, ChallengesItem.RewardType.Coin, 50),
			new Challenge(ChallengesItem.MissionType.Flips, 5, ChallengesItem.RewardType.Fuel, 2),
			new Challenge(ChallengesItem.MissionType.Kills, 3, ChallengesItem.RewardType.Spin, 1),
		};
		public Challenge weekChal = new Challenge(ChallengesItem.MissionType.Cubki, 5, ChallengesItem.RewardType.Coin, 500);
		public Challenge monthChal = new Challenge(ChallengesItem.MissionType.Kills, 20, ChallengesItem.RewardType.Coin, 2000);
	}

	[Serializable]
	public class Tutorial
	{
		public int p_tutorShop;
		public int tutorRace;

		public int tutorShop
		{
			get { return p_tutorShop; }
		}
	}

	[Serializable]
	public class Facebook
	{
		public string p_fb_id;
		public int p_fb_freeSpin;

		public string fb_id
		{
			get { return p_fb_id; }
		}
	}

	[Serializable]
	public struct Review
	{
		public bool atLeastOnePurchase;
	}

	/// <summary>Bought upgrades of one car; levels count from 1, 0 is none.</summary>
	[Serializable]
	public class CarUpgrades
	{
		public int engineActLev;
		public int nitroActLev;
		public int armorActLev;
		public int activeWeapon;
		public int boughtAbsorbers;
		public int boughtWeapons;
		public int boughtWheels;
		public bool[] boughtDecals = new bool[3];
		public int[] ramSkiner = { -1, -1 };
	}

	[Serializable]
	private class Record
	{
		public Game game = new Game();
		public Settings settings = new Settings();
		public Tutorial tutorial = new Tutorial();
		public Facebook facebook = new Facebook();
		public Review review;
		public CarUpgrades[] cars = NewCars();
		public List<string> purchases = new List<string>();
	}

	private static CarUpgrades[] NewCars()
	{
		CarUpgrades[] cars = new CarUpgrades[CarsCount];
		for (int i = 0; i < cars.Length; i++)
		{
			cars[i] = new CarUpgrades();
		}
		return cars;
	}

	/// <summary>
	/// Keeping all but the levels in one record lets Save write the two groups under their own
	/// keys, each without the other.
	/// </summary>
	private Record record = new Record();
	public Levels levels = new Levels();

	public Game game
	{
		get { return record.game; }
		set { record.game = value; }
	}

	public Settings settings
	{
		get { return record.settings; }
	}

	public Tutorial tutorial
	{
		get { return record.tutorial; }
	}

	public Facebook facebook
	{
		get { return record.facebook; }
	}

	public Review review
	{
		get { return record.review; }
		set { record.review = value; }
	}

	public CarUpgrades[] cars
	{
		get { return record.cars; }
	}

	public List<string> purchases
	{
		get { return record.purchases; }
	}

	protected override void Load()
	{
		// Worked out before either read; it is true if either key exists, even when only the
		// levels were stored.
		bool found = PlayerPrefs.HasKey(GameKey) || PlayerPrefs.HasKey(LevelsKey);
		if (PlayerPrefs.HasKey(GameKey))
		{
			// A stored record replaces the whole default record, game included.
			record = JsonUtility.FromJson<Record>(PlayerPrefs.GetString(GameKey));
		}
		if (PlayerPrefs.HasKey(LevelsKey))
		{
			levels = JsonUtility.FromJson<Levels>(PlayerPrefs.GetString(LevelsKey));
		}
		// Set after the reads because game may just have been replaced by the stored one.
		game.foundProgress = found;
	}

	public void Save(SaveType type)
	{
		if (type == SaveType.Game)
		{
			// Each call also flushes PlayerPrefs to disk, so SaveAll writes twice.
			PlayerPrefs.SetString(GameKey, JsonUtility.ToJson(record));
		}
		else
		{
			PlayerPrefs.SetString(LevelsKey, JsonUtility.ToJson(levels));
		}
		PlayerPrefs.Save();
	}

	public static void SaveAll()
	{
		instance.Save(SaveType.Game);
		instance.Save(SaveType.Levels);
	}

	/// <summary>
	/// Opens the level after the active one; finishing level 9 of packs 1 to 3 also opens the next
	/// pack's first level.
	/// </summary>
	public void OpenNextLevel()
	{
		// Example: at level 12 nothing opens in this pack; at level 9 of pack 2, level 10 opens,
		// and so do pack 3 and its level 1.
		if (levels.active_level < LevelsInPack)
		{
			levels.Pack().Level(levels.active_level + 1).isOpen = true;
		}
		// Only packs 1 to 3 unlock a next pack here, so this method never opens pack 5.
		if (levels.active_level == 9 && levels.active_pack < 4)
		{
			levels.Pack(levels.active_pack + 1).isOpen = true;
			levels.Pack(levels.active_pack + 1).Level(1).isOpen = true;
		}
	}

	/// <summary>Makes the next open level active: the next one in this pack, else the next pack's first.</summary>
	public void SetNextLevelAsCurrent()
	{
		// Tries the next level in this pack first, then the next pack's level 1 (only from packs 1
		// to 3); if neither is open, nothing changes.
		if (levels.active_level < LevelsInPack && levels.Pack().Level(levels.active_level + 1).isOpen)
		{
			levels.active_level++;
		}
		else if (levels.active_pack < 4 && levels.Pack(levels.active_pack + 1).Level(1).isOpen)
		{
			// Example: at pack 1 level 12, with pack 2's level 1 open, the active level becomes
			// pack 2 level 1.
			levels.active_pack++;
			levels.active_level = 1;
		}
	}
}
