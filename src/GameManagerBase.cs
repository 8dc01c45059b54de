using UnityEngine;

/// <summary>
/// Scene loading, through the preloader scene when there is one, and pausing by time scale.
/// </summary>
public class GameManagerBase : MonoBehaviour
{
	public string preloaderSceneName;

	public virtual void LoadLevel(string nextScene, bool showPrealoader = true)
	{
		TogglePause(false);
		if (showPrealoader && !string.IsNullOrEmpty(preloaderSceneName))
		{
			MainPreloaderScript.nextScene = nextScene;
			Application.LoadLevel(preloaderSceneName);
		}
		else
		{
			Application.LoadLevel(nextScene);
		}
	}

	public void TogglePause(bool pause)
	{
		Time.timeScale = pause ? 0f : 1f;
	}
}
