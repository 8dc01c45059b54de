/*
 * Fetches a URL as text and hands the result to an optional callback. InitWithUrl builds its own
 * host GameObject to run the coroutine, and that object destroys itself when the request ends.
 */
using UnityEngine;
using System.Collections;

public class DownloadManager : MonoBehaviour
{
	 WWW www; 
    public static void InitWithUrl(string url,System.Action<object> action = null)
    {
        var prefab = new GameObject ("_DownloadManager");
        var obj = prefab.AddComponent<DownloadManager> ();
        obj.GetUrl (url,action); 
    }

	 public void GetUrl(string url, System.Action<object> action)
    {
    	StartCoroutine(DownloadFromURLAndCall (url,action));  
    }
    IEnumerator DownloadFromURLAndCall(string _url,System.Action<object> action = null)
    {
        www = new WWW(_url);
        yield return www;
        // A response with no bytes is treated as failure; the callback runs only when data
        // arrived.
        if (www.bytesDownloaded == 0)
            Debug.Log(www.error);
        else
		{
            if(action != null)
                action(www.text);
        }
        Destroy (gameObject);
    }

}
