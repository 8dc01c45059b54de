using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using SmartLocalization;



public class InterfaceModel : MonoBehaviour
{
	/// <summary>
	/// Backing field for the lazily found instance. OnEnable sets it and OnDestroy clears it, so a
	/// reloaded scene never keeps a stale reference.
	/// </summary>
	private static InterfaceModel p_instance;

	/// <summary>
	/// Tells Spil_OnFyberClosed what to grant when a video ends: a booster, the result bonus, or
	/// nothing for Default.
	/// </summary>
	public enum VideoAdType
	{
		Default = 0,
		Booster = 1,
		Percents = 2
	}

	public InterfaceView view;

	public static InterfaceModel instance
	{
		get
		{
			if (p_instance == null) 
			{
				// Falls back to a scene search only when no instance has been enabled yet or the
				// last one was destroyed.
				p_instance = FindObjectOfType<InterfaceModel> ();
			}
			
			return p_instance;
		}
	}

	private RaceManager _raceManager;
	private ShopWindowModel _shopWindowModel;
	private static int cbAdDiv;

	private bool T_first;
	private bool T_missionWin;
	private bool T_death;
	private int T_firstPlaceCoins;
	private int T_missionCoins;
	private int T_collCoins;
	private int T_enemiesCoins;
	/// <summary>
	/// Coins credited for the race. It is only assigned outside challenge mode, so in challenge
	/// mode it keeps its earlier value, which is zero on a fresh instance.
	/// </summary>
	private int T_total;

	public RaceManager raceManager
	{
		get
		{
			// Resolves lazily because the race manager may not exist yet when this component is
			// created.
			if(_raceManager == null)
			{
				_raceManager = RaceManager.instance;
			}

			return _raceManager;
		}
	}
    void Update()
    {
        // In challenge mode the position label's parent is hidden every frame, and the counter is
        // refreshed until the race finishes.
        if (ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            view.positionLable.transform.parent.gameObject.SetActive(false);
            if (!raceManager.isFinished)
            {
                CHEACK();
            }
        }
        
    }
    /// <summary>
    /// Rebuilds the challenge counter as "progress/target". The target (kilkist) comes from the
    /// running challenge: the daily one indexed by forDailyStart, otherwise the weekly one,
    /// otherwise the monthly one. Progress is the stored total plus this race's live count for
    /// coins, flips and kills. Cups use the stored value alone. Example: a weekly coin challenge
    /// with collectedCoins 40, 15 coins this race and kilkist 100 shows "55/100".
    /// </summary>
    public void CHEACK()
    {
        // Maps the active pack to a location index: pack 1→1, 2→2, 3→4, 4→5, 5→3. Any other pack
        // stays 0.
        int locationCeof = 0;
        if (ProgressBase<ProgressManager>.instance.levels.active_pack == 1)
        {
            locationCeof = 1;
        }
        else if (ProgressBase<ProgressManager>.instance.levels.active_pack == 2)
        {
            locationCeof = 2;
        }
        else if (ProgressBase<ProgressManager>.instance.levels.active_pack == 3)
        {
            locationCeof = 4;
        }
        else if (ProgressBase<ProgressManager>.instance.levels.active_pack == 4)
        {
            locationCeof = 5;
        }
        else if (ProgressBase<ProgressManager>.instance.levels.active_pack == 5)
        {
            locationCeof = 3;
        }
        float localCoeff = ChallengesConfig.instance.Coefficient.LocationCoeff * (locationCeof - 1);
        float timeCoef = 0;
        if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
        {
            timeCoef = 0;
        }
        else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
        {
            timeCoef = ChallengesConfig.instance.Coefficient.WeeklyCoeff;
        }
        else
        {
            timeCoef = ChallengesConfig.instance.Coefficient.MonthCoeff;
        }

        // Only one mission kind is shown. The flags are tested in this order, so the first one set
        // wins.
        if (ProgressBase<ProgressManager>.instance.settings.StartMissionsCoin)
        {
            int c = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                c = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].kilkist;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                c = ProgressBase<ProgressManager>.instance.settings.weekChal.kilkist;
            }
            else
            {
                c = ProgressBase<ProgressManager>.instance.settings.monthChal.kilkist;
            }
            int cm = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].collectedCoins + raceManager.coins;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.weekChal.collectedCoins+ raceManager.coins;
            }
            else
            {
                cm = ProgressBase<ProgressManager>.instance.settings.monthChal.collectedCoins + raceManager.coins;
            }
            view.Coin.text = cm.ToString() + "/" + c.ToString();
        }
        else if (ProgressBase<ProgressManager>.instance.settings.StartMissionsCups)
        {
            int c = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                c = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].kilkist;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                c = ProgressBase<ProgressManager>.instance.settings.weekChal.kilkist;
            }
            else
            {
                c = ProgressBase<ProgressManager>.instance.settings.monthChal.kilkist;
            }
            int cm = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].collectedCup;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.weekChal.collectedCup;
            }
            else
            {
                cm = ProgressBase<ProgressManager>.instance.settings.monthChal.collectedCup;
            }
            view.Coin.text = cm.ToString() + "/" + c.ToString();
        }
        else if (ProgressBase<ProgressManager>.instance.settings.StartMissionsFlips)
        {
            int c = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                c = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].kilkist;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                c = ProgressBase<ProgressManager>.instance.settings.weekChal.kilkist;
            }
            else
            {
                c = ProgressBase<ProgressManager>.instance.settings.monthChal.kilkist;
            }
            int cm = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].makeFlip+ raceManager.flipsCount;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.weekChal.makeFlip + raceManager.flipsCount;
            }
            else
            {
                cm = ProgressBase<ProgressManager>.instance.settings.monthChal.makeFlip + raceManager.flipsCount;
            }
            view.Coin.text = cm.ToString() + "/" + c.ToString();
        }
        else if (ProgressBase<ProgressManager>.instance.settings.StartMissionsKils)
        {
            int c = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                c = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].kilkist;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                c = ProgressBase<ProgressManager>.instance.settings.weekChal.kilkist;
            }
            else
            {
                c = ProgressBase<ProgressManager>.instance.settings.monthChal.kilkist;
            }
            int cm = 0;
            if (ProgressBase<ProgressManager>.instance.settings.StartDailt)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.dailyChal[ProgressBase<ProgressManager>.instance.settings.forDailyStart].killEnemy + raceManager.enemiesKilled;
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartWeek)
            {
                cm = ProgressBase<ProgressManager>.instance.settings.weekChal.killEnemy+ raceManager.enemiesKilled;
            }
            else
            {
                cm = ProgressBase<ProgressManager>.instance.settings.monthChal.killEnemy + raceManager.enemiesKilled;
            }
            view.Coin.text = cm.ToString() + "/" + c.ToString();
        }
    }
	void Start() 
	{
		// Subscribing before ShowToDoList and before the race starts means no race update is
		// missed.
		raceManager.onShowToDoList += ShowToDoList;
		raceManager.onShowResult += ShowResultView;
		raceManager.OnMissionProgressUpdate += SetMissionProgressBar;
		raceManager.OnPositionProgressUpdate += SetPositionProgressBar;
		raceManager.UpdateCoinLAbelEvent += view.SetCoin;
		raceManager.OnShowBonusMessage += view.SetBonusMessage;
		
		CanvasWindows.instance.Init (ProgressBase<ProgressManager>.instance.levels.active_pack, raceManager.levelData.mission);

		ShowToDoList ();

        // Challenge mode hides every mission icon and then turns on only the one matching the
        // running challenge. The cups challenge reuses the WinRaces icon.
        if (ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            view.MissionProgressIcon.Coins.SetActive(false);
            view.MissionProgressIcon.Flips.SetActive(false);
            view.MissionProgressIcon.Obstacles.SetActive(false);
            view.MissionProgressIcon.Kills.SetActive(false);
            view.MissionProgressIcon.Place.SetActive(false);
            view.MissionProgressIcon.Ram.SetActive(false);
            view.MissionProgressIcon.WinRaces.SetActive(false);
            view.MissionProgressIcon.Time.SetActive(false);
            if (ProgressBase<ProgressManager>.instance.settings.StartMissionsCoin)
            {
                view.MissionProgressIcon.Coins.SetActive(true);
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartMissionsCups)
            {
                view.MissionProgressIcon.WinRaces.SetActive(true);
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartMissionsFlips)
            {
                view.MissionProgressIcon.Flips.SetActive(true);
            }
            else if (ProgressBase<ProgressManager>.instance.settings.StartMissionsKils)
            {
                view.MissionProgressIcon.Kills.SetActive(true);
            }
        }
        else
        {
		    // Normal mode draws the initial position and mission text at once, because the events
		    // only fire on later changes.
		    SetPositionProgressBar ();
		    SetMissionProgressBar ();
		    view.SetMissionIcon (raceManager.levelData.mission);
        }

		view.CheckControlls ();

		// Time missions change every second without any race event, so a coroutine polls them
		// instead.
		if (raceManager.levelData.mission == SerializableClasses.LevelData.Mission.Time)
		{
			StartCoroutine (timeCheck ());
		}

	}
	
	/// <summary>
	/// Redraws the countdown once per second while time remains. The final call after the loop
	/// makes sure "00:00" in red is shown once time has run out.
	/// </summary>
	private IEnumerator timeCheck()
	{
		while(raceManager.totalTime - raceManager.timeElapsed > 0)
		{
			SetMissionProgressBar();
			yield return new WaitForSeconds(1f);		
		}
		
		SetMissionProgressBar ();
		
		yield return null;
	}

	/// <summary>
	/// Reads the _raceManager field directly; Start has already filled it through the raceManager
	/// property. The label turns green only for first place, for example "1/6".
	/// </summary>
	void SetPositionProgressBar()
	{
        if (!ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            view.positionLable.text = string.Format("{0}/{1}", _raceManager.position, _raceManager.totalCars);
            if (_raceManager.position == 1)
            {
                view.positionLable.color = Color.green;
            }
            else
            {
                view.positionLable.color = Color.white;
            }
        }
	}

	/// <summary>
	/// Writes "current/target" for the level mission and colours it green once the goal is met.
	/// Place is the only mission reset to white, because a position can get worse again while the
	/// other counters only grow. Example: a Place target of 3 with position 2 shows "2/3" in green.
	/// Time missions show the remaining time instead, turn red at zero and never turn green,
	/// because their goal flag is never set here.
	/// </summary>
	void SetMissionProgressBar()
	{
        if (!ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            string str = string.Empty;
            bool isCurrentMissionGoalReached = false;
            switch (raceManager.levelData.mission)
            {
                case SerializableClasses.LevelData.Mission.Coins:
                    str = raceManager.coins.ToString() + "/" + ((int)raceManager.levelData.target).ToString();
                    isCurrentMissionGoalReached = raceManager.coins >= raceManager.levelData.target;
                    break;
                case SerializableClasses.LevelData.Mission.Flips:
                    str = raceManager.flipsCount.ToString() + "/" + ((int)raceManager.levelData.target).ToString();
                    isCurrentMissionGoalReached = raceManager.flipsCount >= raceManager.levelData.target;
                    break;
                case SerializableClasses.LevelData.Mission.Kills:
                case SerializableClasses.LevelData.Mission.KillBoss:
                    str = raceManager.enemiesKilled.ToString() + "/" + ((int)raceManager.levelData.target).ToString();
                    isCurrentMissionGoalReached = raceManager.enemiesKilled >= raceManager.levelData.target;
                    break;
                case SerializableClasses.LevelData.Mission.Ram:
                    str = raceManager.enemiesRammed.ToString() + "/" + ((int)raceManager.levelData.target).ToString();
                    isCurrentMissionGoalReached = raceManager.enemiesRammed >= raceManager.levelData.target;
                    break;
                case SerializableClasses.LevelData.Mission.Obstacles:
                    str = raceManager.obstaclesCrashed.ToString() + "/" + ((int)raceManager.levelData.target).ToString();
                    isCurrentMissionGoalReached = raceManager.obstaclesCrashed >= raceManager.levelData.target;
                    break;
                case SerializableClasses.LevelData.Mission.Place:
                    str = raceManager.position.ToString() + "/" + ((int)raceManager.levelData.target).ToString();
                    isCurrentMissionGoalReached = raceManager.position <= raceManager.levelData.target;
                    break;
                case SerializableClasses.LevelData.Mission.Time:
                    if (raceManager.totalTime - raceManager.timeElapsed > 0)
                    {
                        str = FormatedTimeString((int)(raceManager.totalTime - raceManager.timeElapsed));
                    }
                    else
                    {
                        str = FormatedTimeString(0);
                        view.MissionProgressLabel.color = Color.red;
                    }
                    break;
            }

            view.SetMissionLabelText(str);
            if (isCurrentMissionGoalReached)
            {	
                view.MissionProgressLabel.color = Color.green;
            }
            else if (raceManager.levelData.mission == SerializableClasses.LevelData.Mission.Place)
            {
                view.MissionProgressLabel.color = Color.white;
            }
        }
	}

	/// <summary>
	/// Whole minutes in a number of seconds, rounded down; 125 gives 2.
	/// </summary>
	public static int GetMinutes(float seconds)
	{
		return Mathf.FloorToInt (seconds / 60);
	}

	/// <summary>
	/// Seconds left over after whole minutes; 125 gives 5.
	/// </summary>
	public static int GetSeconds(float seconds)
	{
		return Mathf.FloorToInt (seconds % 60);
	}

	public static string FormatedTimeString(int minutes, int seconds)
	{
		return string.Format("{0:00}:{1:00}", minutes, seconds);
	}

	/// <summary>
	/// Formats a second count as zero-padded "mm:ss", so 125 becomes "02:05".
	/// </summary>
	public static string FormatedTimeString(int seconds)
	{
		return string.Format("{0:00}:{1:00}", GetMinutes(seconds), GetSeconds(seconds));
	}

	/// <summary>
	/// Leaves the race for the level list. It advances to the next level only when CalculateResult
	/// recorded a first place or mission win and the player's car survived. Because those flags
	/// include earlier wins, replaying a level that was already cleared also advances.
	/// </summary>
	public void OnButtonLevelsClick()
	{
        ProgressBase<ProgressManager>.instance.game.activeLevelSelected = false;
		if (T_first || T_missionWin)
		{
			if (!T_death)
			{
				ProgressBase<ProgressManager>.instance.SetNextLevelAsCurrent();
			}
		}
		Audio.Stop ();

        ProgressBase<ProgressManager>.instance.game.useBoosterVideo = false;

        

        // While the race tutorial step is done and the shop tutorial is not, the player goes to
        // the shop scene instead of the level list.
        if (ProgressBase<ProgressManager>.instance.tutorial.tutorRace == 1 && ProgressBase<ProgressManager>.instance.tutorial.tutorShop == 0)
        {
			GameManager.instance.LoadLevel("ShopNew 2");
        }
        else
        {
			GameManager.instance.LoadLevel("Levels");
        }
	}

   

    /// <summary>
    /// Loads the shop window scene additively and waits one frame so its objects exist before the
    /// scene search. It then builds and caches the shop model, with SaveProgress as the callback
    /// that writes the game state back.
    /// </summary>
    private IEnumerator InitShopCanvasWindowsAndRun()
    {
        Application.LoadLevelAdditive("ShopCanvasWindow");
        yield return 0;
        GameObject go = FindObjectOfType<ShopWindowView>().gameObject;
        IShopWindowView shopWindowView = (IShopWindowView)go.GetComponent(typeof(IShopWindowView));
        _shopWindowModel = new ShopWindowModel(shopWindowView);
        _shopWindowModel.ShowMainPanel(false, ProgressBase<ProgressManager>.instance.game, SaveProgress);
    }

	public void OnButtonRestartClick()
	{
        // Pack 5 restarts are paid for by watching a video, and every other pack by fuel. The
        // reload only happens when the video callback reports true.
        if (ProgressBase<ProgressManager>.instance.levels.active_pack != 5)
        {
            // With too little fuel the shop opens instead of restarting. The shop scene is loaded
            // only the first time and reused afterwards.
            if (!GameEnergyLogic.instance.isEnoughForRace)
            {
                if (_shopWindowModel == null)
                {
                    // Starts the coroutine by its name, so that string must match the method name.
                    StartCoroutine("InitShopCanvasWindowsAndRun");
                }
                else
                {
                    _shopWindowModel.ShowMainPanel(false, ProgressBase<ProgressManager>.instance.game, SaveProgress);
                }
                return;
            }

            // Fuel is taken before the reload. The level is recorded as lost and the restart is
            // logged as "pack_level".
            GameEnergyLogic.instance.GetFuelForRace();
            LevelBooster.LevelLose(ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level);
            AnalyticsManager.LogEvent("level_restart", String.Format("{0}_{1}", ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level));

            Audio.Stop();
			GameManager.instance.LoadLevel(Application.loadedLevelName);

        }
        else
        {
            GameManager.instance.ShowSpilVideo(false, (bool a) =>
            {
                if (a)
                {
                    LevelBooster.LevelLose(ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level);
                    AnalyticsManager.LogEvent("level_restart", String.Format("{0}_{1}", ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level));

                    Audio.Stop();
					GameManager.instance.LoadLevel(Application.loadedLevelName);
                }
            });

        }

	}

	public void SaveProgress(ProgressManager.Game game)
	{
		ProgressBase<ProgressManager>.instance.game = game; 
	}

	/// <summary>
	/// Switches to the countdown state, hides the briefing and lets the view run the countdown
	/// coroutine.
	/// </summary>
	public void OnButtonStartClick()
	{

		GameManager.instance.OnStateChange (GameManager.gameState.StartCounting);
		Audio.Play("car_gas");
		view.HideToDoList ();
		view.ShowInterfaceBtns ();
		StartCoroutine (view.StartCounting ());
	}

	public void OnButtonPauseClick()
	{
		GameManager.instance.OnStateChange (GameManager.gameState.Pause);

		view.Pause ();
	}

	/// <summary>
	/// When the app comes back to the foreground during a running race that is not paused (time
	/// scale above zero), the game opens the pause screen instead of carrying on.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if(!RaceManager.instance.isStarted) { return; }

		if(!paused && Time.timeScale > 0)
		{
			OnButtonPauseClick();
		}
	}

	/// <summary>
	/// Returns to whatever state was active before the pause, then unpauses time, the view and
	/// audio.
	/// </summary>
	public void OnButtonResumeClick()
	{
		GameManager.instance.OnStateChange (GameManager.instance.previousState);
		GameManager.instance.TogglePause (false);
		
		view.Resume ();
		Audio.Resume();
	}
	
	public void OnClickButtonCommonLeft()
	{
		switch (GameManager.instance.currentState) 
		{
			case GameManager.gameState.ToDoList:
				OnButtonLevelsClick();
				break;
				
			case GameManager.gameState.Pause:
				OnButtonLevelsClick();
				break;
				
			case GameManager.gameState.Finish:
				ShowAd (OnButtonRestartClick);
				break;
		}
	}
	
	public void OnClickButtonCommonRight()
	{
		switch (GameManager.instance.currentState) 
		{
			case GameManager.gameState.ToDoList:
				OnButtonStartClick();
				break;
				
			case GameManager.gameState.Pause:
				OnButtonResumeClick();
				break;

			case GameManager.gameState.Finish:

					// At Finish, a player who took the video bonus goes through ShowAd before
					// leaving.
					if(ProgressBase<ProgressManager>.instance.game.useBoosterVideo)
					{
						ShowAd(OnButtonLevelsClick);
					}
					else
					{
						OnButtonLevelsClick();
					}

				break;
		}
	}

	/// <summary>
	/// Runs callNext straight away when one is given. Nothing is called for a null argument.
	/// </summary>
	private void ShowAd(System.Action callNext=null)
	{
		
		if (callNext != null)
		{
			callNext();
		}
	}

	
	public void MoreGames()
	{
		
	}
	
	/// <summary>
	/// Enters the briefing state and fills it with this level's stored first-place and mission
	/// flags, the mission name and the integer target.
	/// </summary>
	public void ShowToDoList() 
	{
		GameManager.instance.OnStateChange (GameManager.gameState.ToDoList);

		view.InitToDoList (ProgressBase<ProgressManager>.instance.levels.Pack().Level().isFirstPlace,
		                   ProgressBase<ProgressManager>.instance.levels.Pack().Level().isMissionWin,
		                   raceManager.levelData.mission.ToString(),
		                   (int)raceManager.levelData.target);
	}

	/// <summary>
	/// Decides the race outcome and pays it out. First place needs position 1 and the player's car
	/// still in carTransforms. The mission check uses the same comparisons as the progress label,
	/// and a car missing from carTransforms loses the mission too. Rewards already earned on an
	/// earlier run are zeroed, but their flags stay true, so the level still counts as won.
	/// </summary>
	public void CalculateResult()
	{
		bool previousIsMissionWinState = ProgressBase<ProgressManager>.instance.levels.Pack().Level().isMissionWin;
		bool previousIsFirstPlace = ProgressBase<ProgressManager>.instance.levels.Pack().Level().isFirstPlace;

		bool first = (raceManager.position == 1) && 
			(raceManager.carTransforms.Contains(raceManager.car));

		bool missionWin = false;
		
		// First-place coins are pack·60 + level·pack·9. For pack 2, level 3 that is 120 + 54 =
		// 174.
		int firstPlaceCoins = (!first) ? 0 : (ProgressBase<ProgressManager>.instance.levels.active_pack * 60 + ProgressBase<ProgressManager>.instance.levels.active_level * ProgressBase<ProgressManager>.instance.levels.active_pack * 9);
		int missionCoins = (int)raceManager.levelData.reward;
		
		// Kill coins are 9 per kill in pack 5 and 6·pack per kill elsewhere. Level 9 multiplies
		// this by 20 and levels above 9 by 3. For example, 4 kills on pack 5 level 9 give 9·4·20 =
		// 720, and 2 kills on pack 3 level 10 give 6·3·2·3 = 108.
		int enemiesKilledCoins = (ProgressBase<ProgressManager>.instance.levels.active_pack==5) ?
			(9 * raceManager.enemiesKilled * ((ProgressBase<ProgressManager>.instance.levels.active_level == 9) ? 20 : 1) * (ProgressBase<ProgressManager>.instance.levels.active_level > 9 ? 3 : 1)) : 
				(6 * ProgressBase<ProgressManager>.instance.levels.active_pack * raceManager.enemiesKilled * ((ProgressBase<ProgressManager>.instance.levels.active_level == 9) ? 20 : 1)* (ProgressBase<ProgressManager>.instance.levels.active_level > 9 ? 3 : 1));
		
		switch (raceManager.levelData.mission)
		{ 
			case SerializableClasses.LevelData.Mission.Coins:
				missionWin = raceManager.coins >= raceManager.levelData.target;
				break;
			case SerializableClasses.LevelData.Mission.Flips:
				missionWin = raceManager.flipsCount >= raceManager.levelData.target;
				break;
			case SerializableClasses.LevelData.Mission.KillBoss:
				missionWin = raceManager.enemiesKilled >= raceManager.levelData.target;
				break;
			case SerializableClasses.LevelData.Mission.Kills:
				missionWin = raceManager.enemiesKilled >= raceManager.levelData.target;
				break;
			case SerializableClasses.LevelData.Mission.Ram:
				missionWin = raceManager.enemiesRammed >= raceManager.levelData.target;
				break;
			case SerializableClasses.LevelData.Mission.Obstacles:
				missionWin = raceManager.obstaclesCrashed >= raceManager.levelData.target;
				break;
			case SerializableClasses.LevelData.Mission.Place:
				missionWin = raceManager.position <= raceManager.levelData.target;
				break;		
			case SerializableClasses.LevelData.Mission.Time:
				// The time mission is won when the finish came no later than the time allowed.
				missionWin = raceManager.timeElapsed <= raceManager.totalTime;
				break;			
		}

		if (!raceManager.carTransforms.Contains(raceManager.car))
		{
			missionWin = false;
		}
		
		if (!missionWin)
		{
			missionCoins = 0;
		}

		// A challenge race adds its counts, and a cup for first place, to the running challenge.
		if (ProgressBase<ProgressManager>.instance.settings.chalengesStart)
		{
			ProgressManager.Settings settings = ProgressBase<ProgressManager>.instance.settings;
			ProgressManager.Challenge challenge = settings.StartDailt ? settings.dailyChal[settings.forDailyStart] : (settings.StartWeek ? settings.weekChal : settings.monthChal);
			challenge.collectedCoins += raceManager.coins;
			challenge.makeFlip += raceManager.flipsCount;
			challenge.killEnemy += raceManager.enemiesKilled;
			challenge.collectedCup += first ? 1 : 0;
		}

		bool oldFirst = ProgressBase<ProgressManager>.instance.levels.Pack(ProgressBase<ProgressManager>.instance.levels.active_pack).Level(ProgressBase<ProgressManager>.instance.levels.active_level).isFirstPlace; 
		bool oldMissionWin = ProgressBase<ProgressManager>.instance.levels.Pack(ProgressBase<ProgressManager>.instance.levels.active_pack).Level(ProgressBase<ProgressManager>.instance.levels.active_level).isMissionWin;
		
		if (oldFirst)
		{
			firstPlaceCoins = 0;
			first = true;
		}
		
		if (oldMissionWin)
		{
			missionCoins = 0;
			missionWin = true;
		}
		
		// Level progress is written only outside challenge mode. The completion flags are OR-ed
		// with earlier results so they never go back to false, then the next level is opened and
		// the levels are saved.
		if (first || missionWin)
		{
            ProgressBase<ProgressManager>.instance.game.losePodryad = 0;
            if (!ProgressBase<ProgressManager>.instance.settings.chalengesStart)
            {
                raceManager.carController.GhostModule.SaveRecord(3);
                ProgressBase<ProgressManager>.instance.levels.Pack().Level().isComplete = true;
                ProgressBase<ProgressManager>.instance.levels.Pack(ProgressBase<ProgressManager>.instance.levels.active_pack).Level(ProgressBase<ProgressManager>.instance.levels.active_level).isFirstPlace = ((ProgressBase<ProgressManager>.instance.levels.Pack(ProgressBase<ProgressManager>.instance.levels.active_pack).Level(ProgressBase<ProgressManager>.instance.levels.active_level).isFirstPlace) ? true : first);
                ProgressBase<ProgressManager>.instance.levels.Pack(ProgressBase<ProgressManager>.instance.levels.active_pack).Level(ProgressBase<ProgressManager>.instance.levels.active_level).isMissionWin = ((ProgressBase<ProgressManager>.instance.levels.Pack(ProgressBase<ProgressManager>.instance.levels.active_pack).Level(ProgressBase<ProgressManager>.instance.levels.active_level).isMissionWin) ? true : missionWin);


                ProgressBase<ProgressManager>.instance.OpenNextLevel();
                ProgressBase<ProgressManager>.instance.Save(ProgressManager.SaveType.Levels);
                AnalyticsManager.LogEvent("level_win", String.Format("{0}_{1}", ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level));
                LevelBooster.LevelWin(ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level);

                // Pack 5 counts as won once levels 1–9 all have both first place and the mission.
                // The TournamentWon key is written only once.
                if (ProgressBase<ProgressManager>.instance.levels.active_pack == 5)
                {
                    bool allLevelsComplete = true;
                    for (int level = 1; level <= 9; level++)
                    {
                        if (!ProgressBase<ProgressManager>.instance.levels.Pack(5).Level(level).isFirstPlace || !ProgressBase<ProgressManager>.instance.levels.Pack(5).Level(level).isMissionWin)
                        {
                            allLevelsComplete = false;
                            break;
                        }
                    }
                    if (allLevelsComplete && !PlayerPrefs.HasKey("TournamentWon"))
                    {
                        PlayerPrefs.SetInt("TournamentWon", 1);
                    }
                }
                StartCoroutine(TrackEvent(true));

                var activePackCurrent = ProgressBase<ProgressManager>.instance.levels.active_pack;
                var activeLevelCurrent = ProgressBase<ProgressManager>.instance.levels.active_level;

                // Finishing level 9 marks its world complete under the key "CompleteWorld" plus
                // the pack number, written only the first time.
                if ((activeLevelCurrent == 9) && (PlayerPrefs.GetInt("CompleteWorld" + activePackCurrent.ToString(), 0) == 0))
                {

                    PlayerPrefs.SetInt("CompleteWorld" + activePackCurrent.ToString(), 1);
                }
            }
		}
		else
		{
			AnalyticsManager.LogEvent("level_lose", String.Format("{0}_{1}", ProgressBase<ProgressManager>.instance.levels.active_pack, ProgressBase<ProgressManager>.instance.levels.active_level));
			ProgressBase<ProgressManager>.instance.game.losePodryad++;
			ProgressBase<ProgressManager>.instance.game.loseBoss |= raceManager.levelData.mission == SerializableClasses.LevelData.Mission.KillBoss;
			StartCoroutine(TrackEvent(false));
		}
		// The loss counters and a challenge's counts are kept with the Game progress.
		ProgressBase<ProgressManager>.instance.Save(ProgressManager.SaveType.Game);

        if (!ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            // The total paid is first-place, mission and kill coins plus the coins picked up. It
            // is kept in T_total because the video bonus pays the same amount again.
            T_total = firstPlaceCoins + missionCoins + enemiesKilledCoins + raceManager.coins;

            ProgressBase<ProgressManager>.instance.game.currency += T_total;
        }
		if (!ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            ProgressBase<ProgressManager>.instance.game.statistics.coinsEarned += raceManager.coins;
        }
		
		
		// The coins-earned achievement and high score are reported after every race, challenge
		// mode included.
		GameCenterWrapper.AchievementUpdate (GameCenterWrapper.AchievementType.MAGNAT, ProgressBase<ProgressManager>.instance.game.statistics.coinsEarned);
		GameCenterWrapper.LeaderboardHighscoreSubmit (ProgressBase<ProgressManager>.instance.game.statistics.coinsEarned);
		
		CheckDeathmatches ();
		
		T_first = first;
		T_missionWin = missionWin;
		T_firstPlaceCoins = firstPlaceCoins;
		T_missionCoins = missionCoins;
		T_collCoins = raceManager.coins;
		T_enemiesCoins = enemiesKilledCoins;
		// A player car missing from carTransforms counts as a death, which blocks the level
		// advance in OnButtonLevelsClick.
		T_death = !raceManager.carTransforms.Contains (raceManager.car);
		
		// Sets the rate prompt flag when level 5 is cleared for the first time, meaning neither
		// flag was set before this race.
		if(!previousIsFirstPlace && !previousIsMissionWinState && ProgressBase<ProgressManager>.instance.levels.active_level == 5)
		{
			if(first || missionWin)
			{
				RateUs.previousSuccessLevelAndFirstWin = true;
			}
		}
	}	
	
	private IEnumerator TrackEvent(bool win)
	{
		float timer = 2f;
		while (timer > 0f)
		{
			timer -= Time.unscaledDeltaTime;
			yield return 0;
		}
		
		if (win)
		{
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Counts levels 10–12 of worlds 1–5 that have both first place and the mission, so at most 15.
	/// The same count is sent to two achievements.
	/// </summary>
	private void CheckDeathmatches ()
	{
		int wins = 0;
		for (int world = 1; world <= ProgressManager.PacksCount; ++world)
		{
			for (int level = 10; level <= 12; ++level)
			{
				if (ProgressBase<ProgressManager>.instance.levels.Pack(world).Level(level).isFirstPlace && 
					ProgressBase<ProgressManager>.instance.levels.Pack(world).Level(level).isMissionWin) { wins++;}
			}
		}
		
		GameCenterWrapper.AchievementUpdate (GameCenterWrapper.AchievementType.BERSERKER, wins);
		GameCenterWrapper.AchievementUpdate (GameCenterWrapper.AchievementType.SURVIVOR, wins);
	}
	
	/// <summary>
	/// Shows the values cached by CalculateResult, which must already have run for this race.
	/// </summary>
	public void ShowResultView()
	{
		view.ShowResultView (T_first, T_missionWin, T_firstPlaceCoins, T_missionCoins, T_collCoins, T_enemiesCoins, T_death);

	}
	
	public void PostFb()
	{
		int total = T_firstPlaceCoins + T_missionCoins + T_collCoins + T_enemiesCoins;
		string message = string.Format("I have reached {0} coins in Mad Truck Challange! Get the app now and try to beat my score!\nhttps://itunes.apple.com/app/idYOUR_APP_ID", total);
		FBManager.Post(message);
    }
	
	public void PostTw()
	{
		int total = T_firstPlaceCoins + T_missionCoins + T_collCoins + T_enemiesCoins;	
		string message = string.Format("I have reached {0} coins in Mad Truck Challange! Get the app now and try to beat my score!\nhttps://itunes.apple.com/app/idYOUR_APP_ID", total);


    }
	
	void OnDestroy()
	{
		p_instance = null;
	}

    void OnEnable()
	{
		p_instance = this;
	}

    /// <summary>
    /// Set before a video is shown, and read and reset when it ends.
    /// </summary>
    public VideoAdType pVideoAd = VideoAdType.Default;

    /// <summary>
    /// Marks the coming video as the result bonus, then shows it with Spil_OnFyberClosed as the
    /// completion callback.
    /// </summary>
    public void ShowVideoForCoins()
    {
        pVideoAd = VideoAdType.Percents;

        GameManager.instance.ShowSpilVideo(false, Spil_OnFyberClosed);

    }

    /// <summary>
    /// Chooses an interstitial named by the race outcome. If one is cached, it pauses audio while
    /// it shows and grants the same bonus when it closes. Otherwise the pending video type is reset
    /// and a "no video" notice appears.
    /// </summary>
    void SpilVideoIsNotAvailable(bool a = true)
    {
        var interstitial = T_missionWin ? "Level Win" : "Level Lose";
        if (AdsWrapper.ChartboostHasCachedInterstitial(interstitial))
        {
            AdsWrapper.ChartboostShowInterstitial(interstitial, () =>
            {
                GameManager.PauseAudio();
            }, () =>
            {
                GameManager.ResumeAudio();
                Spil_OnFyberClosed();
            });
        }
        else
        {
            InterfaceModel.instance.pVideoAd = VideoAdType.Default;
            NoVideoAvailable.Show();
        }
    }

    void Spil_OnFyberDissmissed()
    {
    }
    /// <summary>
    /// The reward is paid only when a is true. A booster video adds booster time. A result video
    /// credits T_total again, which doubles the race payout; for example a 300-coin result gives
    /// another 300. It also marks useBoosterVideo, which routes the Finish right button through
    /// ShowAd.
    /// </summary>
    void Spil_OnFyberClosed(bool a = true)
    {
        if (a)
        {
            if (pVideoAd == VideoAdType.Booster)
            {
                pVideoAd = VideoAdType.Default;
                CanvasWindows.instance.AddBoosterInSeconds();
            }
            else if (pVideoAd == VideoAdType.Percents)
            {
                // Reset first, so a repeated callback cannot pay the bonus twice.
                pVideoAd = VideoAdType.Default;

                int videoScore = T_total;
                ProgressBase<ProgressManager>.instance.game.currency += videoScore;
                ProgressBase<ProgressManager>.instance.game.statistics.coinsEarned += videoScore;

                ProgressBase<ProgressManager>.instance.game.useBoosterVideo = true;

                // The analytics entry records the configured bonus percentage from PriceConfig.
                AnalyticsManager.LogEvent("video", "watched", PriceConfig.instance.timers.resultBonusPercents + "%");


                view.AddCoinsForVideo(videoScore);
            }
        }
    }

    void Spil_OnAdClosed()
    {
        Audio.Resume();
        Audio.ResumeBackgroundMusic();
    }

    /// <summary>
    /// Audio and background music are paused while an ad is open, and Spil_OnAdClosed resumes both.
    /// </summary>
    void Spil_OnAdOpened()
    {
        Audio.Pause();
        Audio.PauseBackgroundMusic();

    }

    /// <summary>
    /// The currency arguments are ignored. A reward callback is treated like a completed video,
    /// using the default true.
    /// </summary>
    void Spil_OnVideoReward(string currencyName, string currencyId, int reward)
    {
        Spil_OnFyberClosed();
    }

    void OnDisable()
	{
	}

}
