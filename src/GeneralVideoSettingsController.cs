using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The input of the total duration of the video, in seconds.
/// </summary>
public class GeneralVideoSettingsController : MonoBehaviour
{
    [SerializeField]
    private InputField durationField;

    /// <summary>
    /// Called after the new duration is written to the project data.
    /// </summary>
    public UnityAction<float> onTotalDurationValueChanged;

    void Start()
    {
        ShowDuration();
    }

    /// <summary>
    /// UI handler for the end of editing the duration field. Text that is not a positive number
    /// puts the current duration back in the field.
    /// </summary>
    public void DurationEndEdit(string text)
    {
        float duration;
        if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out duration) && duration > 0f)
        {
            SetDuration(duration);
        }
        else
        {
            ShowDuration();
        }
    }

    internal void SetDuration(float duration)
    {
        ProjectSettingsController.Instance.data.generalVideoSettings.duration = duration;
        ShowDuration();

        if (onTotalDurationValueChanged != null)
        {
            onTotalDurationValueChanged(duration);
        }
    }

    private void ShowDuration()
    {
        durationField.text = ProjectSettingsController.Instance.data.generalVideoSettings.duration.ToString(CultureInfo.InvariantCulture);
    }
}
