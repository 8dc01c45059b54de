using UnityEngine;

/// <summary>
/// The settings window of the Levels scene.
/// </summary>
public class SettingsInspector : MonoBehaviour
{
	public GameObject SettingsView;

	public void OnBackBtnClick()
	{
		SettingsView.SetActive(false);
	}
}
