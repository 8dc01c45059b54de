using System;
using System.Collections.Generic;
using SerializableClasses;
using UnityEngine;

/// <summary>
/// A racing car. Once its brake is off it drives forward by itself; the player tilts it, boosts it
/// and fires rockets. Its figures come from the active car's data and upgrades.
/// </summary>
public class Car2DController : MonoBehaviour
{
	[Serializable]
	public class Barrel
	{
		public float Value;
		public float MaxValue;
	}

	[Serializable]
	public class Suspension : Car2DModuleBase
	{
	}

	[Serializable]
	public class Turbo : Car2DModuleBase
	{
		public Barrel barrel = new Barrel();
		/// <summary>Charge spent per second of boost.</summary>
		public float Consumption = 25f;
		public float SpeedFactor = 1.5f;
	}

	[Serializable]
	public class Weapon : Car2DWeaponModuleBase
	{
		public Barrel barrel = new Barrel();
	}

	[Serializable]
	public class Engine : Car2DModuleBase
	{
		public float MaxSpeed;
		public bool isBreak = true;

		public void Break(bool on)
		{
			isBreak = on;
		}
	}

	/// <summary>
	/// Records the car's way through a race; a won race keeps it as the level's ghost.
	/// </summary>
	[Serializable]
	public class Ghost : Car2DModuleBase
	{
		[Serializable]
		private class Record
		{
			public List<Vector2> points = new List<Vector2>();
		}

		private Record record = new Record();

		public void Add(Vector2 point)
		{
			record.points.Add(point);
		}

		/// <summary>Saves every step-th recorded point under "ghost_pack_level".</summary>
		public void SaveRecord(int step)
		{
			Record saved = new Record();
			for (int i = 0; i < record.points.Count; i += step)
			{
				saved.points.Add(record.points[i]);
			}
			PlayerPrefs.SetString(string.Format("ghost_{0}_{1}", ProgressManager.instance.levels.active_pack, ProgressManager.instance.levels.active_level), JsonUtility.ToJson(saved));
		}
	}

	public bool Enabled = true;
	/// <summary>-1 tilts the car back (left), 1 forward (right), 0 holds it.</summary>
	public int rotationUse;
	public bool turboUse;
	public float rotationSpeed = 180f;
	/// <summary>Engine figures are divided by this to give world units per second.</summary>
	public float speedScale = 20f;
	/// <summary>The player's car loads the active car's figures; the others keep their scene values.</summary>
	public bool isPlayer;
	public float Health;
	public float MaxHealth;

	public Suspension SuspensionModule = new Suspension();
	public Turbo TurboModule = new Turbo();
	public Weapon WeaponModule = new Weapon();
	public Engine EngineModule = new Engine();
	public Ghost GhostModule = new Ghost();
	public NEWCar2DSkinerModule Skiner;

	private float flipAngle;

	void Start()
	{
		if (!isPlayer)
		{
			return;
		}
		int id = ProgressManager.instance.game.activeCar;
		ProgressManager.CarUpgrades up = ProgressManager.instance.cars[id];
		CarsValues.StartData start = Config.Load<CarsValues.StartData>("CarStartValue_" + id);
		CarData settings = Config.Load<CarData>("CarSettings" + id);
		EngineModule.MaxSpeed = up.engineActLev > 0 ? settings.Engine[up.engineActLev - 1] : start._engine.MaxSpeed;
		TurboModule.barrel.MaxValue = TurboModule.barrel.Value = up.nitroActLev > 0 ? settings.Turbo[up.nitroActLev - 1] : start._turbo.MaxValue;
		WeaponModule.barrel.MaxValue = WeaponModule.barrel.Value = up.activeWeapon > 0 ? settings.Rockets[up.activeWeapon - 1].number : start._rockets._Rocket.number;
		MaxHealth = Health = up.armorActLev > 0 ? settings.Health[up.armorActLev - 1] : start._health.BaseValue;
		if (Skiner != null)
		{
			Skiner.Init(0, up.boughtWheels, up.nitroActLev, up.engineActLev, up.boughtAbsorbers, null, -1, -1, up.activeWeapon);
		}
	}

	/// <summary>
	/// Drives, boosts while the turbo has charge, tilts, and counts each full turn as a flip.
	/// </summary>
	void FixedUpdate()
	{
		if (!Enabled || EngineModule.isBreak)
		{
			return;
		}
		float speed = EngineModule.MaxSpeed / speedScale;
		if (turboUse && TurboModule.Enabled && TurboModule.barrel.Value > 0)
		{
			TurboModule.barrel.Value = Mathf.Max(0f, TurboModule.barrel.Value - TurboModule.Consumption * Time.fixedDeltaTime);
			speed *= TurboModule.SpeedFactor;
		}
		transform.position += new Vector3(speed * Time.fixedDeltaTime, 0, 0);
		GhostModule.Add(transform.position);

		float angle = -rotationUse * rotationSpeed * Time.fixedDeltaTime;
		transform.Rotate(0, 0, angle);
		flipAngle += angle;
		if (Mathf.Abs(flipAngle) >= 360f)
		{
			flipAngle -= Mathf.Sign(flipAngle) * 360f;
			RaceManager.instance.flipsCount++;
		}
	}

	/// <summary>
	/// The player's car aims every frame and keeps the gauges up to date.
	/// </summary>
	void Update()
	{
		if (!isPlayer)
		{
			return;
		}
		WeaponModule.Aim(transform);
		if (LablesControll.instance != null)
		{
			LablesControll.instance.ChangeHealthLable(Health / MaxHealth);
			LablesControll.instance.ChangeHTurboLable(TurboModule.barrel.Value / TurboModule.barrel.MaxValue);
			LablesControll.instance.ChangeRocketsLable(WeaponModule.barrel.Value);
		}
	}

	/// <summary>
	/// The physics reports a hit: health drops by the damage, not below 0, the body shows the damage
	/// for the health left in percent, and the car is lost when none is left.
	/// </summary>
	public void Hit(float damage)
	{
		Health = Mathf.Max(0f, Health - damage);
		if (Skiner != null)
		{
			Skiner.BodySkin.CheckBodyDetail(Health / MaxHealth * 100f);
		}
		if (Health <= 0)
		{
			RaceManager.instance.CarLost(transform);
		}
	}

	/// <summary>
	/// Spends one rocket; the nearest car ahead, if any, is knocked out of the race.
	/// </summary>
	public void Fire()
	{
		if (WeaponModule.barrel.Value < 1)
		{
			return;
		}
		WeaponModule.barrel.Value--;
		Transform target = WeaponModule.Aim(transform);
		if (target != null)
		{
			RaceManager.instance.enemiesKilled++;
			RaceManager.instance.CarLost(target);
		}
	}
}
