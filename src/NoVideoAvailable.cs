using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class NoVideoAvailable : MonoBehaviour
{
	//the UI object
	public GameObject content;

	static NoVideoAvailable window;
	//the function to call when the user dimsiss the window or close the window
	static Action Callback;

	public static void Show(Action callback = null)
	{
		Time.timeScale = 1f;
		Callback = callback;
		// Only one window exists at a time; calling again while open just replaces the callback.
		if (window == null)
		{
			var go = Instantiate(Resources.Load("CanvasNoVideo")) as GameObject;
			window = go.GetComponent<NoVideoAvailable>();
		}
	}

	public static void Show()
	{
		Show(null);
	}

	IEnumerator Start()
	{
		// Content stays hidden until one frame after loading.
		yield return null;
		content.gameObject.SetActive(true);
	}

	public void Close()
	{
		if (Callback != null)
		{
			Callback();
		}
		Destroy(this.gameObject);
	}

	void OnDestroy()
	{
		// Statics outlive the instance; clearing them lets the next Show create a fresh window.
		Callback = null;
		window = null;
	}
}
