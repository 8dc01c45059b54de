/*
 * Shows a Start button; each click begins a separate download and logs the text it returns.
 */
using UnityEngine;

public class DownloadManagerExample : MonoBehaviour 
{

    string _url ="http://config-tool.example/admin/project/getconfig/5/11/settings.json";

	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 100, 75), "Start"))
		{
			DownloadManager.InitWithUrl(_url,SomeCallback);
		}
	}

    void SomeCallback(object result)
    {
        Debug.Log("Downloaded = " + result);
    }

	 
}
