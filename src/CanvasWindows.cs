using SerializableClasses;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race scene's windows: the briefing, the pause and the result.
/// </summary>
public class CanvasWindows : MonoBehaviour
{
	public static CanvasWindows instance { get; private set; }

	public GameObject ToDoWindow;
	/// <summary>One background a pack, shown on the briefing.</summary>
	public GameObject[] Locations;
	public Text MissionTxt;
	public GameObject CupDone;
	public GameObject StarDone;

	public GameObject PauseWindow;

	public GameObject ResultWindow;
	public GameObject Victory;
	public GameObject Defeat;
	public ResultView resultView;

	void Awake()
	{
		instance = this;
	}

	public void Init(int pack, LevelData.Mission mission)
	{
		for (int i = 0; i < Locations.Length; i++)
		{
			Locations[i].SetActive(i == pack - 1);
		}
	}

	/// <summary>
	/// The briefing: the mission and its target, and the cup and star already won here.
	/// </summary>
	public void ShowToDo(bool isCup, bool isStar, string mission, int target)
	{
		HideWindows();
		MissionTxt.text = string.Format("{0}: {1}", mission, target);
		CupDone.SetActive(isCup);
		StarDone.SetActive(isStar);
		ToDoWindow.SetActive(true);
	}

	public void HideWindows()
	{
		ToDoWindow.SetActive(false);
		PauseWindow.SetActive(false);
		ResultWindow.SetActive(false);
	}

	public void ShowPause()
	{
		HideWindows();
		PauseWindow.SetActive(true);
	}

	/// <summary>
	/// The result: victory when the race or its mission was won by a car that is still in it, and
	/// the result panel counting the coins up.
	/// </summary>
	public void ShowResutl(bool first, bool missionWin, int firstPlaceCoins, int missionCoins, int collCoins, int enemiesCoins, bool death)
	{
		HideWindows();
		bool win = (first || missionWin) && !death;
		Victory.SetActive(win);
		Defeat.SetActive(!win);
		ResultWindow.SetActive(true);
		StartCoroutine(resultView.ShowResultView(first, missionWin, firstPlaceCoins, missionCoins, collCoins, enemiesCoins));
	}

	/// <summary>The video bonus counts the total up by what it paid.</summary>
	public void AddCoinsForVideo(int countToAdd)
	{
		int total;
		int.TryParse(resultView.total.text, out total);
		StartCoroutine(resultView.SetCoins(total, total + countToAdd, resultView.total, Color.yellow));
	}

	/// <summary>The booster video fills the player's turbo.</summary>
	public void AddBoosterInSeconds()
	{
		Car2DController.Barrel turbo = RaceManager.instance.carController.TurboModule.barrel;
		turbo.Value = turbo.MaxValue;
	}
}
