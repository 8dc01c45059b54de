using UnityEngine;

/// <summary>
/// The fuel that races spend, kept in PlayerPrefs across runs. A new player starts with a full tank.
/// </summary>
public class GameEnergyLogic
{
	private const string FuelKey = "fuel";
	public const int MaxFuel = 5;
	public const int FuelForRace = 1;

	private static GameEnergyLogic _instance;

	public static GameEnergyLogic instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GameEnergyLogic();
			}
			return _instance;
		}
	}

	public int fuel
	{
		get { return PlayerPrefs.GetInt(FuelKey, MaxFuel); }
		private set
		{
			PlayerPrefs.SetInt(FuelKey, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>Fills the tank.</summary>
	public static void Reset()
	{
		instance.fuel = MaxFuel;
	}

	public void AddFuel(int amount)
	{
		fuel += amount;
	}

	public bool isEnoughForRace
	{
		get { return fuel >= FuelForRace; }
	}

	public void GetFuelForRace()
	{
		fuel -= FuelForRace;
	}
}
