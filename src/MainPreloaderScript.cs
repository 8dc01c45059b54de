using UnityEngine;

/// <summary>
/// The preloader scene's script: it loads the scene that GameManagerBase.LoadLevel asked for, or
/// firstScene when the game has just started.
/// </summary>
public class MainPreloaderScript : MonoBehaviour
{
	public static string nextScene;
	public string firstScene = "Levels";

	void Start()
	{
		// Making the localization loads the saved language before the first menu shows.
		_ = LocalizationManagerMTC.instance;
		string scene = string.IsNullOrEmpty(nextScene) ? firstScene : nextScene;
		nextScene = null;
		Application.LoadLevel(scene);
	}
}
