/*
 * Drives the in-race HUD by toggling panels, icons and control layouts, writing labels, and
 * passing button presses to the shared InterfaceModel and window requests to CanvasWindows.
 * Control settings and the challenge flag are read from ProgressManager, and the mission type and
 * timer from RaceManager. StartCounting is the race start: it plays the three-step countdown,
 * releases the car's brake, switches GameManager to the Race state and only then zooms the camera.
 * Bonus messages take pooled labels, parent them under massagesParent, and a coroutine hides each
 * label again after a fixed delay.
 */
using System.Collections;
using System.Collections.Generic;
using SerializableClasses;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceView : MonoBehaviour
{

    /// <summary>
    /// Cached InterfaceModel; read it through the model property so it is filled on first use.
    /// </summary>
    private InterfaceModel _model;

    public enum AnimStyle
    {
        BonusMessageAnim,
        BonusMessageAnim2
    }
    [System.Serializable]
    public class RaceMissionImages
    {
        public GameObject Coins;
        public GameObject Flips;
        public GameObject Kills;
        public GameObject Place;
        public GameObject Time;
        public GameObject Ram;
        public GameObject Obstacles;
        public GameObject WinRaces;
    }

    /// <summary>
    /// Fetches InterfaceModel.instance the first time it is read while the cache is null, and
    /// returns the cached reference after that.
    /// </summary>
    public InterfaceModel model
    {
        get
        {
           if (_model == null)
            {
                _model = InterfaceModel.instance;
            }
            return _model;
        }
    }

    public interfacesLocalizator localize;
   
    public ReviveControllerForUI ReviveForUi;

    [Header("Mission")]
    public RaceMissionImages MissionProgressIcon;
    public Text MissionProgressLabel;

    [Space(5)]

    public GameObject InterfacePanel;
    public Text Coin;

    public Text positionLable;
    public Text timeLabel;

    public GameObject StartCountPanel;
    public GameObject[] CountSprite;
    public Text GoSprite;

    public GameObject LeftHandControlls;
    public GameObject RightHandControlls;
    public GameObject ExtraControlls;
    public GameObject TiltControlls;

    [Header("Texts")]
    public Transform massagesParent;

    public AnimStyle animStyle;

    public GameObject FORNUMBER;

    void Start()
    {
        GoSprite.text = localize.GetWord(localize.Go123);
    }

    /// <summary>
    /// Hides every icon the switch can show before turning on the one for this mission, so an icon
    /// from an earlier mission never stays visible. Kills and KillBoss share the Kills icon, and a
    /// mission without a case leaves all of them hidden.
    /// </summary>
    public void SetMissionIcon(LevelData.Mission mission)
    {
        MissionProgressIcon.Coins.SetActive(false);
        MissionProgressIcon.Flips.SetActive(false);
        MissionProgressIcon.Obstacles.SetActive(false);
        MissionProgressIcon.Kills.SetActive(false);
        MissionProgressIcon.Place.SetActive(false);
        MissionProgressIcon.Ram.SetActive(false);
        MissionProgressIcon.Time.SetActive(false);

        switch (mission)
        {
            case LevelData.Mission.Coins:
                MissionProgressIcon.Coins.SetActive(true);
                break;
            case LevelData.Mission.Flips:
                MissionProgressIcon.Flips.SetActive(true);
                break;
            case LevelData.Mission.Kills:
            case LevelData.Mission.KillBoss:
                MissionProgressIcon.Kills.SetActive(true);
                break;
            case LevelData.Mission.Place:
                MissionProgressIcon.Place.SetActive(true);
                break;
            case LevelData.Mission.Time:
                MissionProgressIcon.Time.SetActive(true);
                break;
            case LevelData.Mission.Ram:
                MissionProgressIcon.Ram.SetActive(true);
                break;
            case LevelData.Mission.Obstacles:
                MissionProgressIcon.Obstacles.SetActive(true);
                break;
        }
    }

    public void SetMissionLabelText(string text)
    {
        MissionProgressLabel.text = text;
    }

    public void ShowInterfaceBtns()
    {
        InterfacePanel.SetActive(true);
    }

    public void HideRaceInterface()
    {
        InterfacePanel.SetActive(false);
    }

    public void InitToDoList(bool isCup, bool isStar, string mission, int target)
    {
        CanvasWindows.instance.ShowToDo(isCup, isStar, mission, target);
    }

    public void HideToDoList()
    {
       CanvasWindows.instance.HideWindows();
    }

    /// <summary>
    /// Reads the three control flags from the saved settings and applies them to the on-screen
    /// control layouts.
    /// </summary>
    public void CheckControlls()
    {
        bool _tilt = ProgressBase<ProgressManager>.instance.settings.isTilt;
        bool _left = ProgressBase<ProgressManager>.instance.settings.isLeftHanded;
        bool _extra = ProgressBase<ProgressManager>.instance.settings.isExtraControlls;

        SetControlls(_tilt, _left, _extra);
    }

    /// <summary>
    /// Exactly one layout ends up active, chosen by priority: tilt, then left-handed, then extra,
    /// with right-handed as the fallback. For example, tilt false, left true and extra true shows
    /// only the left-handed controls.
    /// </summary>
    void SetControlls(bool _tilt, bool _left, bool _extra)
    {
        LeftHandControlls.SetActive(false);
        RightHandControlls.SetActive(false);
        TiltControlls.SetActive(false);
        ExtraControlls.SetActive(false);

        if (_tilt)
        {
            TiltControlls.SetActive(true);
        }
        else if (_left == true)
        {
            LeftHandControlls.SetActive(true);
        }
        else if (_extra == true)
        {
            ExtraControlls.SetActive(true);
        }
        else
        {
            RightHandControlls.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the race HUD while the pause window is open; Resume turns the HUD back on and closes
    /// the windows.
    /// </summary>
    public void Pause()
    {
        InterfacePanel.SetActive(false);
        CanvasWindows.instance.ShowPause();
    }

    public void Resume()
    {
        InterfacePanel.SetActive(true);
        CanvasWindows.instance.HideWindows();
    }

    /// <summary>
    /// The race HUD is hidden first so it does not show behind the result window.
    /// </summary>
    public void ShowResultView(bool _first, bool _missionWin, int _firstPlaceCoins, int _missionCoins, int _collCoins, int _enemiesCoins, bool death)
    {
        HideRaceInterface();

        CanvasWindows.instance.ShowResutl(_first, _missionWin, _firstPlaceCoins, _missionCoins, _collCoins, _enemiesCoins, death);

    }

    public void AddCoinsForVideo(int countToAdd)
    {
        CanvasWindows.instance.AddCoinsForVideo(countToAdd);
    }

    /// <summary>
    /// While a challenge is running the coin label is left as it is.
    /// </summary>
    public void SetCoin(int cost)
    {
        if (!ProgressBase<ProgressManager>.instance.settings.chalengesStart)
        {
            Coin.text = cost.ToString();
        }
        
    }

    public void Levels()
    {
        model.OnButtonLevelsClick();
    }
        
    public void Restart()
    {
        model.OnButtonRestartClick();
    }

    /// <summary>
    /// Each of the three steps lasts 0.85 seconds of scaled time, and "Go" stays up for 1.2
    /// seconds, so the race starts about 3.75 seconds after the call.
    /// </summary>
    public IEnumerator StartCounting()
    {
        StartCountPanel.SetActive(true);

        int count = 3;
        while(count > 0)
        {
            for (int i = 0; i < CountSprite.Length; i++)
                CountSprite[i].SetActive(false);
            
            // Count runs 3, 2, 1, which picks CountSprite indices 0, 1 and 2, so the array needs
            // at least three entries.
            CountSprite[3 - count].SetActive(true);
            StartCountPanel.GetComponent<Animation>().Play();
            Audio.Play("game_start");
            yield return new WaitForSeconds(0.8f);
            count--;

            yield return new WaitForSeconds(0.05f);
        }

        if (count <= 0)
        {
            GoSprite.gameObject.SetActive(true);

            for (int i = 0; i < CountSprite.Length; i++)
                CountSprite[i].SetActive(false);
            Audio.Play("game_start2");

            // Releases the brake as "Go" appears, so the car can move before the state becomes
            // Race.
            model.raceManager.carController.EngineModule.Break(false);
            yield return new WaitForSeconds(1.2f);

            GoSprite.gameObject.SetActive(false);
            StartCountPanel.SetActive(false);
            // Race state is set after the Go sprite and panel are hidden, and the camera zoom is
            // changed only after that.
            GameManager.instance.OnStateChange(GameManager.gameState.Race);

           CarFollow cam = Camera.main.gameObject.GetComponent<CarFollow>();
            cam.zoom.ZoomOnSpeed = 14;

        }
        
    }


    public void OnBtnLeftClick()
    {
        model.OnClickButtonCommonLeft();
    }

    public void OnBtnRightClick()
    {
        model.OnClickButtonCommonRight();
    }

    /// <summary>
    /// Leaves without showing anything when the label pool returns null. The label is reparented
    /// and placed at the local origin of massagesParent before its animation plays.
    /// </summary>
    public void SetBonusMessage(string bonusText, AnimStyle style)
    {
        LabelPool.LabelObject lo = LabelPool.GetLabelObject();
        if (lo == null)
            return;
        lo.label.text = bonusText;
        lo.label.gameObject.transform.SetParent(massagesParent);
        lo.label.gameObject.transform.localPosition = Vector3.zero;
        lo.transform.gameObject.SetActive(true);
        Audio.PlayAsync("game_shutter");
        lo.animation.Play();

        // Pooled labels are deactivated after 1.1 seconds, presumably so the pool can hand them
        // out again.
        StartCoroutine(WaitLabel(1.1f, lo.label.gameObject));
    }

    /// <summary>
    /// Counts down with Time.deltaTime, so the wait follows the time scale and does not advance
    /// while it is zero.
    /// </summary>
    IEnumerator WaitLabel(float time, GameObject go)
    {
        while (time > 0)
        {
            time -= Time.deltaTime;
            yield return null;
        }
        go.SetActive(false);
        yield break;
    }
    /// <summary>
    /// Collects only direct children, not deeper descendants.
    /// </summary>
    List<Transform> find_child(Transform parent)
    {
        List<Transform> _buf = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            _buf.Add(parent.GetChild(i));
        }
        return _buf;
    }

    /// <summary>
    /// Returns the first direct child whose name matches exactly (case-sensitive), or null when
    /// none does, and logs every name it compares.
    /// </summary>
    public Transform GetChildFromInrerface(string name)
    {
        List<Transform> _childs = find_child(transform);
        foreach (Transform child in _childs)
        {

            Debug.Log("******* " + child.name + "__" + name);
            if (System.String.Equals(child.name, name))
            {
                return child;
            }
        }
        return null;
    }

    void Update()
    {
        // Only Time missions refresh the label, once every frame.
        if ( RaceManager.instance.levelData.mission == SerializableClasses.LevelData.Mission.Time)
        {
            // Remaining seconds are truncated toward zero: a total of 60 with 12.7 elapsed shows
            // "47".
            timeLabel.text = ((int)(RaceManager.instance.totalTime - RaceManager.instance.timeElapsed)).ToString();

        }
    }

}
