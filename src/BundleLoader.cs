/*
 * Loads AssetBundles by URL through Unity's cache-or-download WWW call and keeps each loaded
 * bundle in one static dictionary keyed by URL, so a later request for the same URL skips the
 * network and gets the stored bundle back. Every overload is a coroutine that has to be run with
 * StartCoroutine. The overloads share one flow and differ only in which extra values they pass
 * through to the success callback and whether they report progress. On a download error the error
 * callback runs and nothing is stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public static class BundleLoader 
{
    /// <summary>
    /// On a cache hit there is no yield at all, so okAction runs inside the StartCoroutine call
    /// itself, before it returns.
    /// </summary>
    public static IEnumerator LoadFromCacheOrDownloadBundle(string bundleUrl, int version, UnityAction<AssetBundle> okAction, UnityAction errorAction)
    {
        // The key is the URL alone, so once a URL is stored a call with a different version still
        // gets the stored bundle and never downloads.
        if (_bundles.ContainsKey(bundleUrl))
        {
            okAction.Invoke(_bundles[bundleUrl]);
        }
        else
        {
            WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, version);
            // Yielding the WWW object suspends the coroutine until the download finishes, whether
            // it succeeds or fails.
            yield return download;
            if (download.error != null)
            {
                Debug.Log("WWW download had an error:" + download.error + " - " + bundleUrl + "; version " + version);
                errorAction.Invoke();
            }
            else
            {
                // Storing the bundle sends every later call with this exact URL string down the
                // cache branch above.
                _bundles.Add(bundleUrl, download.assetBundle);
                okAction.Invoke(download.assetBundle);
            }
        }
    }

    /// <summary>
    /// animInitAction is not called here; it is handed on to okAction with the bundle, on both the
    /// cache and download paths.
    /// </summary>
    public static IEnumerator LoadFromCacheOrDownloadBundle(string bundleUrl, int version, UnityAction<AssetBundle, UnityAction> okAction, UnityAction errorAction, UnityAction animInitAction)
    {
        if (_bundles.ContainsKey(bundleUrl))
        {
            okAction.Invoke(_bundles[bundleUrl], animInitAction);
        }
        else
        {
            WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, version);
            yield return download;
            if (download.error != null)
            {
                Debug.Log("WWW download had an error:" + download.error + " - " + bundleUrl + "; version " + version);
                errorAction.Invoke();
            }
            else
            {
                _bundles.Add(bundleUrl, download.assetBundle);
                okAction.Invoke(download.assetBundle, animInitAction);
            }
        }
    }

    /// <summary>
    /// Same flow as above with xmlInfo passed through unchanged; unlike the first two overloads, a
    /// failed download is not logged.
    /// </summary>
    public static IEnumerator LoadFromCacheOrDownloadBundle(string bundleUrl, int version, UnityAction<AssetBundle, AnimationXmlInfo> okAction, AnimationXmlInfo xmlInfo, UnityAction errorAction)
    {
        if (_bundles.ContainsKey(bundleUrl))
        {
            okAction.Invoke(_bundles[bundleUrl], xmlInfo);
        }
        else
        {
            WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, version);
            yield return download;
            if (download.error != null)
            {
                errorAction.Invoke();
            }
            else
            {
                _bundles.Add(bundleUrl, download.assetBundle);
                okAction.Invoke(download.assetBundle, xmlInfo);
            }
        }
    }

    /// <summary>
    /// Same flow with animId passed through to okAction.
    /// </summary>
    public static IEnumerator LoadFromCacheOrDownloadBundle(string bundleUrl, int version, UnityAction<AssetBundle, string> okAction, string animId, UnityAction errorAction)
    {
        if (_bundles.ContainsKey(bundleUrl))
        {
            okAction.Invoke(_bundles[bundleUrl], animId);
        }
        else
        {
            WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, version);
            yield return download;
            if (download.error != null)
            {
                errorAction.Invoke();
            }
            else
            {
                _bundles.Add(bundleUrl, download.assetBundle);
                okAction.Invoke(download.assetBundle, animId);
            }
        }
    }

    /// <summary>
    /// Instead of yielding the WWW object, this version polls isDone once a frame so it can report
    /// progress. loadedAction is handed on to okAction and is not called here. A cache hit reports
    /// no progress at all.
    /// </summary>
    public static IEnumerator LoadFromCacheOrDownloadBundle(string bundleUrl, int version, UnityAction<AssetBundle, string, UnityAction<GameObject>> okAction, string animId, UnityAction errorAction, UnityAction<float> loadingAction, UnityAction<GameObject> loadedAction)
    {
        if (_bundles.ContainsKey(bundleUrl))
        {
            okAction.Invoke(_bundles[bundleUrl], animId, loadedAction);
        }
        else
        {
            WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, version);
            // Progress is reported once a frame while the download runs. The final 1.0 value is
            // never passed to loadingAction, because the loop exits as soon as isDone becomes
            // true.
            while (!download.isDone)
            {
                loadingAction(download.progress);
                yield return null;
            }
            if (download.error != null)
            {
                errorAction.Invoke();
            }
            else
            {
                _bundles.Add(bundleUrl, download.assetBundle);
                okAction.Invoke(download.assetBundle, animId, loadedAction);
            }
        }
    }

    /// <summary>
    /// Identical to the previous overload except that the loaded result is delivered as a TextAsset
    /// instead of a GameObject.
    /// </summary>
    public static IEnumerator LoadFromCacheOrDownloadBundle(string bundleUrl, int version, UnityAction<AssetBundle, string, UnityAction<TextAsset>> okAction, string animId, UnityAction errorAction, UnityAction<float> loadingAction, UnityAction<TextAsset> loadedAction)
    {
        if (_bundles.ContainsKey(bundleUrl))
        {
            okAction.Invoke(_bundles[bundleUrl], animId, loadedAction);
        }
        else
        {
            WWW download = WWW.LoadFromCacheOrDownload(bundleUrl, version);
            while (!download.isDone)
            {
                loadingAction(download.progress);
                yield return null;
            }
            if (download.error != null)
            {
                errorAction.Invoke();
            }
            else
            {
                _bundles.Add(bundleUrl, download.assetBundle);
                okAction.Invoke(download.assetBundle, animId, loadedAction);
            }
        }
    }

    /// <summary>
    /// Shared by all overloads. Entries are added but never removed in this class, so bundles stay
    /// loaded for the app's lifetime.
    /// </summary>
    private static Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
}
