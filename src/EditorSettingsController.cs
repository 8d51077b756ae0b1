/*
 * Drives a settings panel with a four-entry quality dropdown and a loop-preview toggle. Both
 * values are stored in PlayerPrefs and restored in Start before the change listeners are attached,
 * so restoring them does not run the save handlers. Changing either control applies it at once and
 * saves both values. The panel also deactivates the license, with an optional project save first,
 * then clears the stored license data and loads a scene through a loading canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class EditorSettingsController : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Dropdown GSDropdown;
    private const string QUIALITY_SETTINGS_DROPDOWN = "QuialitySettingsDropdown";
    private const string PREVIEW_AFTER_VIDEO_END = "PreviewAfterVideoEnd";
    private const string LOOP_PREVIEW = "LoopPreview";
    public static KnownFolder PreferredFolder;
    [SerializeField]
    private Toggle LoopPreviewToggle;
    [NonSerialized]
    private bool loopPreviewValue = true;

    [SerializeField]
    private LicenseController licenseControler;

    [SerializeField]
    private GameObject loadingCanvasPrefab;
    private static GameObject loadingCanvas;
    private static LoadingPanel loadingPanelController;

    // Use this for initialization
    void Start()
    {
        // Every start deletes any stored value under this key.
        PlayerPrefs.DeleteKey(PREVIEW_AFTER_VIDEO_END);
        SetSettings();
        GSDropdown.onValueChanged.AddListener(ChangedDropdown);
        LoopPreviewToggle.onValueChanged.AddListener(OnLoopPreviewToggleChange);
    }

    private void SetSettings()
    {
        GSDropdown.options.Add(new Dropdown.OptionData("Lowest Quality"));
        GSDropdown.options.Add(new Dropdown.OptionData("Low Quality"));
        GSDropdown.options.Add(new Dropdown.OptionData("Medium Quality"));
        GSDropdown.options.Add(new Dropdown.OptionData("High Quality"));

        // If restoring throws for any reason, the dropdown falls back to the engine's current
        // quality level, and both current values are written back so the next start can read them.
        try
        {
            LoadFromPreferences();
        }
        catch
        {
            GSDropdown.value = QualitySettings.GetQualityLevel();
            GSDropdown.captionText.text = GSDropdown.options[GSDropdown.value].text;
            SaveToPreferences();
        }
    }

    private void LoadFromPreferences()
    {
        LoopPreviewToggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt(LOOP_PREVIEW, Convert.ToInt32(loopPreviewValue)));
        loopPreviewValue = LoopPreviewToggle.isOn;
        CameraController.Instance.LoopPreview = LoopPreviewToggle.isOn;

        // GetInt returns 0 when the key is missing, which selects Lowest Quality. The dropdown
        // index is passed straight to QualitySettings, so entry i stands for quality level i.
        GSDropdown.value = PlayerPrefs.GetInt(QUIALITY_SETTINGS_DROPDOWN);
        QualitySettings.SetQualityLevel(GSDropdown.value);
        GSDropdown.captionText.text = GSDropdown.options[GSDropdown.value].text;
    }

    /// <summary>
    /// Writes both values together, whichever control changed.
    /// </summary>
    private void SaveToPreferences()
    {
        PlayerPrefs.SetInt(LOOP_PREVIEW, Convert.ToInt32(LoopPreviewToggle.isOn));
        PlayerPrefs.SetInt(QUIALITY_SETTINGS_DROPDOWN, GSDropdown.value);
    }

    //Quality Settings Dropdown handling method
    private void ChangedDropdown(int value)
    {
        QualitySettings.SetQualityLevel(value);
        SaveToPreferences();
    }

    private void ChangedPreferredFolderDropdown(int value)
    {
        // Stores the folder in a static field shared by every instance; SaveToPreferences does not
        // persist it.
        PreferredFolder = (KnownFolder)value;
        SaveToPreferences();
    }

    private void OnLoopPreviewToggleChange(bool enabled)
    {
        loopPreviewValue = enabled;
        CameraController.Instance.LoopPreview = enabled;
        SaveToPreferences();
    }

    public void Show(bool show)
    {
        panel.SetActive(show);
    }

    public void DeactivateLicense()
    {
        // The first action saves the project and deactivates only when SaveLoad invokes
        // onSaveAction after the save. The second action deactivates straight away. Both send the
        // stored license key.
        WindowWithQuestionController.Instance.Open(() =>
        {
            SaveLoad sl = FindObjectOfType<SaveLoad>();
            sl.onSaveAction = () =>
            {
                StartCoroutine( licenseControler.DeactivateRequest(LicenseInfo.GetLicenseKey(), DeactivationSuccessfull, DeactivationError));
            };

            sl.SaveProject(false);
        },
        () =>
        {
            StartCoroutine(licenseControler.DeactivateRequest(LicenseInfo.GetLicenseKey(), DeactivationSuccessfull, DeactivationError));
        },
        "Save project before closing?", "SAVE", "EXIT WITHOUT SAVING");
    }

    private void DeactivationSuccessfull()
    {
        LicenseInfo.ClearLicenseInfo();
        // After the license data is cleared, a loading canvas is created and asked to load the
        // scene named FirstScene.
        loadingCanvas = Instantiate(loadingCanvasPrefab);
        loadingPanelController = loadingCanvas.GetComponent<LoadingPanel>();
        loadingPanelController.LoadMode("FirstScene", "Reload");
    }

    private void Reload()
    {
    }

    private void DeactivationError(string message)
    {
       DialogBoxes.CallErrorBox("Deactivation license error!", message);
    }
}
