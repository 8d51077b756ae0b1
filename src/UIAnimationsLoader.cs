/*
 * Coroutine that downloads an AssetBundle through Unity's cache-or-download call and logs once a
 * frame while it runs. On success it passes the bundle to the callback; on error it shows a
 * connection dialog and quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIAnimationsLoader : MonoBehaviour
{
    IEnumerator LoadUIAnimation(string bundleUrl, int version, UnityAction<AssetBundle> bundleAction)
    {
		Debug.Log("Start download Animation at time: " + Time.time);
        WWW www = WWW.LoadFromCacheOrDownload(bundleUrl, version);
		while(!www.isDone)
		{
            Debug.Log("Process dowmload; DONE: " + www.isDone + " - " + bundleUrl + "; version " + version);

			// Unity handles a yielded bool like null and resumes the coroutine on the next frame.
			yield return www.isDone;
		}
		
		if (www.error != null)
		{
			Debug.Log("WWW download had an error:" + www.error + " - " + bundleUrl);
            DialogBoxes.CallErrorBox("Connection error!", "Application need internet connection to load data. Try again later.");
            // Application.Quit is ignored while running in the Unity Editor.
            CloseApplacationOnError();
        }
		else
        {
            Debug.Log("End download " + bundleUrl + " at time: " + Time.time);
            Debug.Log("Start destroyinf old animation items..." + bundleUrl);
            bundleAction(www.assetBundle);
            Debug.Log("End destroyinf old animation items..." + bundleUrl);
		}
		// The bundle handed on stays loaded; the download's own memory is freed.
		www.Dispose();
	}

    private void CloseApplacationOnError()
    {
        Application.Quit();
    }
}
