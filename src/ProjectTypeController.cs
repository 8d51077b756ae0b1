/*
 * Switches to either the Wizard or the Advanced scene. While the scene loads asynchronously, it
 * shows a loading panel whose title names the target scene and whose slider follows the load
 * progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class ProjectTypeController : MonoBehaviour
{

    public GameObject LoadingPanel;
    public Text Title;
    public Slider LoadingSlider;

    public void EnableWizard()
    {
       
        StartCoroutine(LoadSceneAsync("Wizard"));
    }



    public void EnableAdvanced()
    {

        StartCoroutine(LoadSceneAsync("Advanced"));
    }
    /// <summary>
    /// Работа с сценами
    /// </summary>
    IEnumerator LoadSceneAsync(string sceneName)
    {
        Title.text = sceneName;

        LoadingPanel.SetActive(true);
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);


        // Runs once per frame, copying the progress value (0 to 1) into the slider until the
        // operation reports done.
        while (async.isDone == false)
        {
            yield return async.isDone;
            LoadingSlider.value = async.progress;
        }
    }
}
