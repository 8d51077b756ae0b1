using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen shown while a scene loads in the background: it names what is happening and
/// shows the load progress until the new scene replaces it.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public Text ModeText;
    public Slider LoadingSlider;

    /// <summary>
    /// mode is the text shown, for example "Reload".
    /// </summary>
    public void LoadMode(string sceneName, string mode)
    {
        ModeText.text = mode;
        StartCoroutine(LoadSceneAsync(sceneName));
    }

    IEnumerator LoadSceneAsync(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            LoadingSlider.value = async.progress;
            yield return null;
        }
    }
}
