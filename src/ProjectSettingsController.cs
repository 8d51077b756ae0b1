using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide holder of the project data. The filter time ranges follow the rows of the timeline
/// list: a row added or changed writes its range, a row removed drops it.
/// </summary>
public class ProjectSettingsController : MonoBehaviour
{
    private const string GENERAL_VIDEO_SETTINGS_KEY = "generalVideoSettings";
    private const string DURATION_KEY = "duration";
    private const string EFFECT_TIME_LINES_KEY = "effectTimeLines";
    private const string MIN_VALUE_KEY = "minValue";
    private const string MAX_VALUE_KEY = "maxValue";

    private static ProjectSettingsController msInstance = null;

    public ProjectSettingsData data = new ProjectSettingsData();
    public GeneralVideoSettingsController generalVideoSettingsController;
    public TimeLineListController timeLineListController;

    public static ProjectSettingsController Instance
    {
        get { return msInstance; }
    }

    void Awake()
    {
        if (msInstance == null)
        {
            msInstance = this;
        }

        timeLineListController.onTimeLineValueChangedOrAdded = (string effectName, float min, float max) =>
        {
            data.effectTimeLines[effectName] = new RangeOfTwoValue(min, max);
        };
        timeLineListController.onRemoveTimeLine = (string effectName) =>
        {
            data.effectTimeLines.Remove(effectName);
        };
    }

    public object SaveToObject()
    {
        Dictionary<string, object> timeLines = new Dictionary<string, object>();
        foreach (KeyValuePair<string, RangeOfTwoValue> pair in data.effectTimeLines)
        {
            timeLines[pair.Key] = new Dictionary<string, object>()
            {
                { MIN_VALUE_KEY, pair.Value.minValue },
                { MAX_VALUE_KEY, pair.Value.maxValue },
            };
        }

        Dictionary<string, object> ret = new Dictionary<string, object>();
        ret[GENERAL_VIDEO_SETTINGS_KEY] = new Dictionary<string, object>()
        {
            { DURATION_KEY, data.generalVideoSettings.duration },
        };
        ret[EFFECT_TIME_LINES_KEY] = timeLines;

        return ret;
    }

    /// <summary>
    /// Loads the general video settings. The time ranges wait for PostLoadFromObject, because the
    /// filters they belong to are installed after this.
    /// </summary>
    public void LoadFromObject(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        if (dict.TryGetValue(GENERAL_VIDEO_SETTINGS_KEY, out obj))
        {
            Dictionary<string, object> settings = (Dictionary<string, object>)obj;
            if (settings.TryGetValue(DURATION_KEY, out obj))
            {
                generalVideoSettingsController.SetDuration(Convert.ToSingle(obj));
            }
        }
    }

    public void Reset()
    {
        generalVideoSettingsController.SetDuration(GeneralVideoSettings.DEFAULT_DURATION);
    }

    /// <summary>
    /// Sets the saved range on the row of each installed filter; the rows write it back to
    /// effectTimeLines.
    /// </summary>
    public void PostLoadFromObject(object obj)
    {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        if (dict.TryGetValue(EFFECT_TIME_LINES_KEY, out obj))
        {
            Dictionary<string, RangeOfTwoValue> timeLines = new Dictionary<string, RangeOfTwoValue>();
            foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)obj)
            {
                Dictionary<string, object> range = (Dictionary<string, object>)pair.Value;
                timeLines[pair.Key] = new RangeOfTwoValue(Convert.ToSingle(range[MIN_VALUE_KEY]), Convert.ToSingle(range[MAX_VALUE_KEY]));
            }
            timeLineListController.SetValues(timeLines);
        }
    }
}
