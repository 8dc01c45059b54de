using System;
using System.Collections;
using System.Collections.Generic;
using SerializableClasses;
using UnityEngine;

/// <summary>
/// One race: its cars, the player's counters and place, its clock, and its end. The scene sets
/// the level's data and the cars; the finish line and the physics report the cars that cross it
/// or are lost.
/// </summary>
public class RaceManager : MonoBehaviour
{
	public static RaceManager instance { get; private set; }

	public LevelData levelData;
	public Transform car;
	public Car2DController carController;
	/// <summary>The cars still racing, the player's among them.</summary>
	public List<Transform> carTransforms = new List<Transform>();
	public int totalCars;

	public event Action<int> UpdateCoinLAbelEvent;
	public event Action OnMissionProgressUpdate;
	public event Action OnPositionProgressUpdate;
	public event Action<string, InterfaceView.AnimStyle> OnShowBonusMessage;
	public event Action onShowToDoList;
	public event Action onShowResult;

	public bool isStarted;
	public bool isFinished;
	public float timeElapsed;
	public bool TakeRevive;

	private int p_coins;
	private int p_flipsCount;
	private int p_enemiesKilled;
	private int p_enemiesRammed;
	private int p_obstaclesCrashed;
	private int p_position = 1;

	public int coins
	{
		get { return p_coins; }
		set
		{
			p_coins = value;
			if (UpdateCoinLAbelEvent != null) UpdateCoinLAbelEvent(value);
			MissionProgress();
		}
	}

	public int flipsCount
	{
		get { return p_flipsCount; }
		set
		{
			p_flipsCount = value;
			MissionProgress();
			if (OnShowBonusMessage != null) OnShowBonusMessage("FLIP!", InterfaceView.AnimStyle.BonusMessageAnim);
		}
	}

	public int enemiesKilled
	{
		get { return p_enemiesKilled; }
		set
		{
			p_enemiesKilled = value;
			MissionProgress();
			if (OnShowBonusMessage != null) OnShowBonusMessage("KILL!", InterfaceView.AnimStyle.BonusMessageAnim2);
		}
	}

	public int enemiesRammed
	{
		get { return p_enemiesRammed; }
		set { p_enemiesRammed = value; MissionProgress(); }
	}

	public int obstaclesCrashed
	{
		get { return p_obstaclesCrashed; }
		set { p_obstaclesCrashed = value; MissionProgress(); }
	}

	/// <summary>1 plus the cars ahead of the player.</summary>
	public int position
	{
		get { return p_position; }
	}

	/// <summary>The seconds a Time mission allows.</summary>
	public float totalTime
	{
		get { return levelData.mission == LevelData.Mission.Time ? levelData.target : 0f; }
	}

	void Awake()
	{
		instance = this;
		totalCars = carTransforms.Count;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	/// <summary>
	/// From the Race state on, the clock runs and every car's brake is off; the player's place is
	/// counted each frame.
	/// </summary>
	void Update()
	{
		if (!isStarted && GameManager.instance.currentState == GameManager.gameState.Race)
		{
			isStarted = true;
			foreach (Transform racer in carTransforms)
			{
				racer.GetComponent<Car2DController>().EngineModule.Break(false);
			}
		}
		if (isStarted && !isFinished)
		{
			timeElapsed += Time.deltaTime;
		}
		int place = 1;
		foreach (Transform racer in carTransforms)
		{
			if (racer != car && racer.position.x > car.position.x) place++;
		}
		if (place != p_position)
		{
			p_position = place;
			if (OnPositionProgressUpdate != null) OnPositionProgressUpdate();
			MissionProgress();
		}
	}

	private void MissionProgress()
	{
		if (OnMissionProgressUpdate != null) OnMissionProgressUpdate();
	}

	/// <summary>The finish line reports a car: the player's ends the race.</summary>
	public void CarFinished(Transform racer)
	{
		if (racer == car)
		{
			EndRace();
		}
	}

	/// <summary>
	/// A car is out: another car stops and leaves the race; the player's car stops and is offered
	/// the revive once, and is lost for good after that.
	/// </summary>
	public void CarLost(Transform racer)
	{
		if (racer != car)
		{
			racer.GetComponent<Car2DController>().Enabled = false;
			carTransforms.Remove(racer);
			return;
		}
		if (isFinished)
		{
			return;
		}
		carController.Enabled = false;
		if (TakeRevive)
		{
			OnDie();
		}
		else
		{
			InterfaceModel.instance.view.ReviveForUi.StartWindow();
		}
	}

	/// <summary>The player's car is lost and the race ends as a loss.</summary>
	public void OnDie()
	{
		if (carController.Skiner != null)
		{
			carController.Skiner.BodySkin.CheckBodyDetail(0, 0f);
		}
		carTransforms.Remove(car);
		EndRace();
	}

	/// <summary>The revive: the player's car is back in the race, repaired.</summary>
	public IEnumerator show()
	{
		yield return null;
		carController.Health = carController.MaxHealth;
		carController.Enabled = true;
	}

	private void EndRace()
	{
		if (isFinished)
		{
			return;
		}
		isFinished = true;
		isStarted = false;
		carController.EngineModule.Break(true);
		GameManager.instance.OnStateChange(GameManager.gameState.Finish);
		InterfaceModel.instance.CalculateResult();
		if (onShowResult != null) onShowResult();
	}
}
