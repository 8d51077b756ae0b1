/*
 * Stores the loaded audio file's path as the text of a UI label, so the path is both state and
 * display. The first instance to run Awake becomes Instance. Without an assigned label the path
 * reads as empty and writes are dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSettingsController:MonoBehaviour
{
    private static AudioSettingsController instance;
    [SerializeField]
    private Text loadedAudioFileField;

    public static AudioSettingsController Instance {
        get { return instance; }
    }

    public string LoadedAudioFile {
        get {
            string path = "";
            if(loadedAudioFileField != null) {
                path = loadedAudioFileField.text;
            }
            return path;
        }

        set {
            if (loadedAudioFileField != null) {
                loadedAudioFileField.text = value;
            }
        }
    }

    private void Awake() {
        if(instance == null) {
            instance = this;
        }
    }
}
