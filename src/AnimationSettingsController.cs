/*
 * Backs the animation-settings panel. It turns dropdown, input-field and slider values into
 * settings objects, builds output file paths in a folder on the desktop, and manages the project's
 * audio track. Audio selection runs from a file dialog to one fixed copy under the persistent data
 * path. When the file is not .ogg it passes through the FFMPEG audio converter, and the copy is
 * then loaded into the camera's audio source by a coroutine. The source path of the loaded audio
 * lives in AudioSettingsController's text field, so AudioPath, SelectAudioFile and
 * GetAudioFilePath all rely on that instance. Static helpers parse numbers and switch
 * inspector-set input-field listeners on and off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AnimationSettingsController : MonoBehaviour {
    public GameController _gameController;
    public Dropdown VideoFramerate;
    public Dropdown VideoResolution;
    public InputField VideoNameField;
    public Text VideoSizeText;
    public Renderer BackgroundPanel;
    private string audioPath;

    private SettingsActivatorController _settingsActivation;

    private const int ByteToMB = 1048576;

    /// <summary>
    /// Holds no state of its own; it reads and writes the text of AudioSettingsController's field,
    /// so the path shown in the UI and the one compared in SelectAudioFile are the same value.
    /// </summary>
    public string AudioPath
    {
        get { return AudioSettingsController.Instance.LoadedAudioFile; }
        set { AudioSettingsController.Instance.LoadedAudioFile = value; }
    }

    // Use this for initialization
    void Start () {
        Initialization();
    }

    private void Initialization() {
        _settingsActivation = GetComponent<SettingsActivatorController>();

        // The scene object tagged GameController must exist when Start runs; otherwise
        // GetComponent is called on null and throws.
        _gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    public AnimationSettings GetAnimationSettings()
    {
        // Only the two names are filled, each taken from the text of the selected dropdown option;
        // every other field keeps its default of zero.
        AnimationSettings settings = new AnimationSettings()
        {
            FramerateName =  VideoFramerate.options[VideoFramerate.value].text,
            ResolutionName =  VideoResolution.options[VideoResolution.value].text
        };
        return settings;
    }

    public string GetVideoFileName()
    {
        // An empty field falls back to SampleMovie; whitespace-only text is kept as typed.
        return VideoNameField.text.Equals("") ? "SampleMovie" : VideoNameField.text;
    }

    public string GetVideoFileFullName()
    {
        // Uses the same fallback as GetVideoFileName and then places the name in the desktop
        // output folder, so an empty field on Windows gives <desktop>\3dlogo-creator\SampleMovie;
        // no extension is added.
        string fileName = VideoNameField.text.Equals("") ? "SampleMovie" : VideoNameField.text;

        return GetFullPath(fileName);
    }
    

    public bool FileExist(string filePath)
    {
        return File.Exists(filePath);
    }

    private void SetSlidersInfo(AnimationInformation xmlInfo, AnimSettingsInfo prevInfo, bool saveCurrentSettings)
    {
    }

    private void SetLogoSettings(AnimationInformation xmlInfo, AnimSettingsInfo prevInfo, bool saveCurrentSettings) {
    }
  
    public AnimSettingsInfo GetCurrentAnimSettings()
    {
        // Snapshot of the main camera's local pose and the background panel's colour; reading
        // sharedMaterial avoids Renderer.material creating a per-renderer copy of the material.
        AnimSettingsInfo settings = new AnimSettingsInfo()
        {
            CameraPosition = Camera.main.transform.localPosition,
            CameraRotation = Camera.main.transform.localRotation.eulerAngles,
            CameraColor = BackgroundPanel.sharedMaterial.color
        };

        return settings;
    }

    public SliderInfo GetSliderInfo(Slider slider) {
        SliderInfo info = new SliderInfo(slider.minValue, slider.maxValue, slider.value);
        return info;
    }

    /// <summary>
    /// Takes the range from the saved info but the value from the previous info, clamped into that
    /// range: with a saved range of 0 to 10, a previous value of 12 becomes 10 and -3 becomes 0.
    /// </summary>
    private void SetSavedSliderInfo(Slider slider, SliderInfo xmlInfo, SliderInfo prevInfo) {
        slider.minValue = xmlInfo.Min;
        slider.maxValue = xmlInfo.Max;

        if(prevInfo.Val < slider.minValue) {
            slider.value = slider.minValue;
        } else if(prevInfo.Val > slider.maxValue) {
            slider.value = slider.maxValue;
        } else {
            slider.value = prevInfo.Val;
        }
    }

    private UserRoleSettings GetCurrentUserRoleSettings(AnimationInformation animInfo) {
        UserRoleSettings role = null;
        // License code 1 selects the role named Pro; any other code selects the role named
        // Standart, and the role entries must use exactly that spelling.
        string roleName = LicenseInfo.GetLicense() == 1 ? "Pro" : "Standart";
        // There is no break, so if several roles share the name the last one wins; no match leaves
        // null.
        foreach (var item in animInfo.Users) {
            if (item.Name.Equals(roleName)) {
                role = item;
            }
        }
        return role;
    }

    public void SetRoleVideoSetting(AnimationInformation settings)
    {
         UserRoleSettings role = null;
         string roleName = LicenseInfo.GetLicense() == 1 ? "Pro" : "Standart";
        foreach (var item in settings.Users) {
            if (item.Name.Equals(roleName)) {
                role = item;
            }
        }

        // Without a matching role, an error box is shown and the current settings are left as they
        // are.
        if (role == null) {
            DialogBoxes.CallErrorBox("Failed to find user role settings", "Can't load user role settings.");
            return;
        }

        // Looked up again here in case this runs before Start has called Initialization.
        if (_settingsActivation == null) {
            _settingsActivation = GetComponent<SettingsActivatorController>();
        }

        _settingsActivation.SetSettings(role);
    }

    public string GetFullPath(string fileName)
    {
        string fullPath;
        // Both branches build the same 3dlogo-creator folder on the desktop and differ only in the
        // path separator; the folder is created on first use, so callers can write into it at
        // once.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor){
            string moviesPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)+"\\3dlogo-creator";
            if (!Directory.Exists(moviesPath))
                Directory.CreateDirectory(moviesPath);
            fullPath = moviesPath + "\\" + fileName;
        }else{
            string moviesPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)+"/3dlogo-creator";
            if (!Directory.Exists(moviesPath))
                Directory.CreateDirectory(moviesPath);
            fullPath = moviesPath + "/" + fileName;
        }
        return fullPath;
    }

    // additional setting effects

    public void RotateRotationSphere(Vector3 rotation)
    {
        _gameController.RotateRotationSphere(rotation);
    }

    public void SelectAudioFile()
    {
        // A cancelled dialog yields null or empty, which is handled below; the chosen file becomes
        // the last media path only when it is actually copied or converted.
        string pathToAudioFile = FileOperations.Open("Select Audio File", GameController.GetLastMediaFolderPath(KnownFolder.Music), FileType.Audio);

        // Every audio file is stored at this one fixed location, so selecting a new file replaces
        // the previous copy.
        string destinationPath = Application.persistentDataPath + "/audio.ogg";

        if (string.IsNullOrEmpty(pathToAudioFile)) {
            return;
        }

        // Work is skipped only when a copy already exists and the chosen file is the one already
        // loaded. Otherwise the old copy is deleted first, because File.Copy without overwrite
        // throws when the destination exists.
        if (!FileExist(destinationPath) || !AudioPath.Equals(pathToAudioFile))
        {
            GameController.LastMediaPath = pathToAudioFile;
            if(File.Exists(destinationPath)) {
                File.Delete(destinationPath);
            }

            // The extension check is exact and case-sensitive, so .OGG and .wav files alike go to
            // the converter, which is handed the success and error callbacks; an .ogg file is
            // copied and then calls the success callback directly.
            if (!Path.GetExtension(pathToAudioFile).Equals(".ogg")) {
                ConvertMp3ToOgg(pathToAudioFile, destinationPath);
            } else {
                File.Copy(pathToAudioFile, destinationPath);
                Mp3ConvertedToOgg(pathToAudioFile);
            }
            
        }
    }

    private void ConvertMp3ToOgg(string mp3Path, string oggPath) {
        FFMPEG.AudioConverter.Instance.ConvertMp3ToOgg(mp3Path, oggPath, Mp3ConvertedToOgg, Mp3ConvertionErrorToOgg);
    }

    private void Mp3ConvertedToOgg(string originPath) {
        // The source path is recorded first because GetAudioFilePath returns the persistent copy
        // only when this path is non-empty, and SelectAudioFile compares against it on the next
        // selection.
        AudioPath = originPath;
        StartCoroutine(LoadAudio(GetAudioFilePath(), delegate (AudioClip clip) {
            CameraController.Instance.AudioSource.clip = clip;
        }));
    }

    private void Mp3ConvertionErrorToOgg(string message) {
        DialogBoxes.CallErrorBox("Audio convert error!", message);
    }

    public void ClearAudioFile()
    {
        // Emptying the path makes GetAudioFilePath return an empty string, and the next selection
        // of any file repeats the copy.
        AudioPath = "";
        _gameController.ClearAnimAudio();
    }

    public string GetAudioFilePath()
    {
        string path = "";

        if (!string.IsNullOrEmpty(AudioSettingsController.Instance.LoadedAudioFile)) {
            path = Application.persistentDataPath + "/audio.ogg";
        }
       
        return path;
    }

    public IEnumerator LoadAudio(string audioPath, UnityAction<AudioClip> loadAction)
    {
        string url = "file:///" + audioPath;
        WWW www = new WWW(url);
        yield return www;

        // On error the box is shown and loadAction is never called, so the previous clip stays
        // assigned.
        if (!string.IsNullOrEmpty(www.error)) {
            DialogBoxes.CallErrorBox("Audio loading error!", www.error);
            yield break;
        }

        loadAction(www.audioClip);
    }

    #region Parsing values
    /// <summary>
    /// Truncates rather than rounds, and the sign and decimal point count as symbols: 3.14159 with
    /// 4 symbols gives 3.14, and -2.5 with 2 gives -2.
    /// </summary>
    private static string GetFloatToString(float val, int symbolCount)
    {
        string resVal = val.ToString();
        if (resVal.Length > symbolCount) {
            resVal = resVal.Substring(0, symbolCount);
        }

        return resVal;
    }

    public static float ParseFloat(string str)
    {
        // Any failure, including null or text in the wrong format for the current culture, is
        // logged and yields 0, so a bad string looks like a real zero. Parsing as double and then
        // narrowing turns values beyond the float range into infinity.
        float outVal = 0;
        try {
            outVal = (float)double.Parse(str);
        } catch (System.Exception e) {
            Debug.LogException(e);
        }

        return outVal;
    }

    public static int ParseInt(string str)
    {
        // Same contract as ParseFloat: null, non-integer or out-of-range text is logged and
        // returns 0.
        int val = 0;
        try {
            val = System.Int32.Parse(str);
        } catch (System.Exception e) {
            Debug.LogException(e);
        }

        return val;
    }
    #endregion

    #region Inputfield listeners stopper
    /// <summary>
    /// Only persistent listeners, the ones wired in the inspector, are switched off; listeners
    /// added in code with AddListener keep firing.
    /// </summary>
    private static void StopAllInputFieldListener(InputField.OnChangeEvent listener)
    {
        for (int i = 0; i < listener.GetPersistentEventCount(); i++) {
            listener.SetPersistentListenerState(i, UnityEventCallState.Off);
        }
    }

    /// <summary>
    /// Re-enables every persistent listener as EditorAndRuntime, whatever state each one had before
    /// it was stopped.
    /// </summary>
    private static void StartAllInputFieldListener(InputField.OnChangeEvent listener)
    {
        for (int i = 0; i < listener.GetPersistentEventCount(); i++) {
            listener.SetPersistentListenerState(i, UnityEventCallState.EditorAndRuntime);
        }
    }
    #endregion

    /// <summary>
    /// Sets min, then max, then value, and does no clamping of its own beyond what the Slider
    /// applies to its value.
    /// </summary>
    public static void SetSliderInitVal(Slider slider, SliderInfo info)
    {
        slider.minValue = info.Min;
        slider.maxValue = info.Max;
        slider.value = info.Val;
    }
}
