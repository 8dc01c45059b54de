using UnityEngine;

/// <summary>
/// The Levels scene's controller: fills the gallery from the progress and opens the tapped level.
/// </summary>
public class LevelGalleryModel : MonoBehaviour, ILevelsController
{
	public GalleryCanvasView view;
	public GalleryCanvasViewWindows windowsView;

	void Start()
	{
		ILevelsView levelsView = view;
		ProgressManager.Levels levels = ProgressManager.instance.levels;
		levelsView.Init(this);
		for (int pack = 1; pack <= ProgressManager.PacksCount; pack++)
		{
			for (int level = 1; level <= ProgressManager.LevelsInPack; level++)
			{
				ProgressManager.Level state = levels.Pack(pack).Level(level);
				levelsView.SetLevelState(pack, level, !state.isOpen, state.isComplete, state.isMissionWin, state.isFirstPlace);
			}
		}
		levelsView.SetActiveLevel(levels.active_pack, levels.active_level);
		levelsView.AutoScroll(levels.active_pack, levels.active_level);
		GameManager.instance.OnStateChange(GameManager.gameState.Levels);
	}

	/// <summary>
	/// An open level becomes the active one and its race scene "pack_n" loads, with the pack's
	/// twelve levels played on its four tracks: levels 1, 5 and 9 on track 1, and so on.
	/// </summary>
	public void OnLevelClick(int pack, int level)
	{
		if (!ProgressManager.instance.levels.Pack(pack).Level(level).isOpen)
		{
			return;
		}
		ProgressManager.instance.levels.active_pack = (byte)pack;
		ProgressManager.instance.levels.active_level = (byte)level;
		ProgressManager.instance.game.activeLevelSelected = true;
		ProgressManager.instance.settings.chalengesStart = false;
		ProgressManager.instance.Save(ProgressManager.SaveType.Levels);
		GameManager.instance.LoadLevel(string.Format("{0}_{1}", pack, (level - 1) % 4 + 1), true);
	}

	/// <summary>
	/// Plays the tournament (pack 5) at its last open level.
	/// </summary>
	public void ForNemezis()
	{
		int level = 1;
		while (level < ProgressManager.LevelsInPack && ProgressManager.instance.levels.Pack(5).Level(level + 1).isOpen)
		{
			level++;
		}
		OnLevelClick(5, level);
	}
}
