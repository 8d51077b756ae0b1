using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel that shows the progress of a recording, one step per recorded frame.
/// </summary>
public class RecordingPanelController : MonoBehaviour
{
    private static RecordingPanelController msInstance = null;

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Slider progressSlider;
    [SerializeField]
    private Text progressText;

    public static RecordingPanelController Instance
    {
        get { return msInstance; }
    }

    void Awake()
    {
        if (msInstance == null)
        {
            msInstance = this;
        }
    }

    public void Show(bool show)
    {
        panel.SetActive(show);
    }

    /// <summary>
    /// Playback starts from the beginning, and so does the progress.
    /// </summary>
    public void AnimationStartPlay()
    {
        progressSlider.value = progressSlider.minValue;
        ShowProgress();
    }

    public void InitializeRecord(float min, float max, float cur)
    {
        progressSlider.minValue = min;
        progressSlider.maxValue = max;
        progressSlider.value = cur;
        ShowProgress();
    }

    public void IncrementRecordProgress()
    {
        progressSlider.value += 1f;
        ShowProgress();
    }

    /// <summary>
    /// Shows the progress in whole percent. For example, 150 of 300 frames shows "50%".
    /// </summary>
    private void ShowProgress()
    {
        float range = progressSlider.maxValue - progressSlider.minValue;
        float part = range > 0f ? (progressSlider.value - progressSlider.minValue) / range : 0f;
        progressText.text = Mathf.RoundToInt(part * 100f) + "%";
    }
}
