using System;

namespace SerializableClasses
{
	/// <summary>A car's shop prices: the car itself, then each upgrade by level.</summary>
	[Serializable]
	public class ShopData
	{
		public string CarName;
		public bool isForRealMoney;
		public int CarPrice;
		public int CarStars;
		public int CarCups;
		public int[] Absorbers;
		public int[] Armor;
		public int[] Decals;
		public int[] Engine;
		public int[] Nitro;
		public int[] Weapons;
		public int[] Wheels;
		public int[] Ram1;
	}

	/// <summary>A car's values at each upgrade level.</summary>
	[Serializable]
	public class CarData
	{
		[Serializable]
		public class Rocket
		{
			public float dmg;
			public float number;
		}

		public float[] Engine;
		public Rocket[] Rockets;
		public float[] Turbo;
		public float[] Health;
	}

	public class CarsValues
	{
		/// <summary>A car's values before any upgrade.</summary>
		[Serializable]
		public class StartData
		{
			[Serializable]
			public class Engine
			{
				public float MaxSpeed;
			}

			[Serializable]
			public class Rockets
			{
				public CarData.Rocket _Rocket;
			}

			[Serializable]
			public class Turbo
			{
				public float MaxValue;
			}

			[Serializable]
			public class Health
			{
				public float BaseValue;
			}

			public Engine _engine;
			public Rockets _rockets;
			public Turbo _turbo;
			public Health _health;
		}
	}

	/// <summary>A race level's mission, its target and its reward in coins.</summary>
	[Serializable]
	public class LevelData
	{
		public enum Mission { Coins, Flips, Kills, KillBoss, Ram, Obstacles, Place, Time, WinRaces }

		public Mission mission;
		public float target;
		public float reward;
	}
}
