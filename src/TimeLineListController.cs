using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// this class manages different aspects of the time line list
/// like addin or removing ranges, or specifying time values
/// </summary>
public class TimeLineListController : MonoBehaviour {
    [SerializeField]
    GameObject cellPrefab;
    [SerializeField]
    ScrollRect scrollRect;
    [SerializeField]
    GameObject emptyListTextHolder;

    private struct ListElement {
        public string displayName;
        public SliderWithTwoHandleAndInputFields slider;
    }
    private Dictionary<string, ListElement> list = new Dictionary<string, ListElement>();

    internal UnityAction<string> onRemoveTimeLine;
    internal UnityAction<string, float, float> onTimeLineValueChangedOrAdded;

    /// <summary>
    /// toggles the empty list indicator
    /// </summary>
    /// <param name="show"></param>
    internal void ShowOrHideEmptyListTextHolder(bool show) {
        this.emptyListTextHolder.SetActive(show);
    }

    void Start() {
        ProjectSettingsController.Instance.generalVideoSettingsController.onTotalDurationValueChanged += ChangeLimits;
    }

    /// <summary>
    /// adds a new effect to the list and instantiate
    /// a range for the effect passed as string parameter
    /// </summary>
    /// <param name="effectName"></param>
    internal void AddEffect(string effectName) {
        // Every new effect starts by covering the whole video, from zero to the current total
        // duration.
        RangeOfTwoValue range = new RangeOfTwoValue(0f, ProjectSettingsController.Instance.data.generalVideoSettings.duration);

        // A duplicate name adds no second cell, but the empty-list text is still hidden below.
        if (!list.ContainsKey(effectName)) {
            /* empty prefab Instantiate and assigned to local variable */
            GameObject listCell = Instantiate(this.cellPrefab, this.scrollRect.content, false);

            /* secondary ListElement Constructor */
            ListElement listElement;
            listElement = new ListElement();
            // Find returns null when no filter has this name, so the displayName read below throws
            // for unknown effects.
            FilterData theFilter = FilterDataContainer.sharedInstance.fullFilterList.Find(listObject => listObject.name.Equals(effectName));

            listElement.displayName = theFilter.displayName;//assign display name
            listElement.slider = listCell.GetComponent<SliderWithTwoHandleAndInputFields>();
            listElement.slider.onChange.AddListener((changedValue) => {
                this.onTimeLineValueChangedOrAdded(effectName, changedValue.minValue, changedValue.maxValue);
            });
            listElement.slider.init(listElement.displayName, range.minValue, range.maxValue, range, false);
            // Fires the change event once by hand so listeners get the initial range without
            // waiting for user input.
            listElement.slider.onChange.Invoke(listElement.slider.slider.value);
            //add all to list
            list.Add(effectName, listElement);
        }

        this.emptyListTextHolder.SetActive(false);
    }

    /// <summary>
    /// changes the limit of the timeline ranges according to the total time of the video
    /// </summary>
    /// <param name="duration"></param>
    internal void ChangeLimits(float duration) {
        // Runs when the total duration changes; every slider's limits are reset to zero through
        // the new duration.
        foreach (string key in this.list.Keys) {
            /* range of two values  */
            RangeOfTwoValue uppermostLimit = new RangeOfTwoValue(0f, ProjectSettingsController.Instance.data.generalVideoSettings.duration);
            RangeOfTwoValue valueBeforeChange = this.list[key].slider.slider.value;
            // A range whose end sat at the old upper limit follows the new duration, while any
            // other end stays put. Example: limit 10 to 20 with range 2..10 gives 2..20, but range
            // 2..8 stays 2..8.
            valueBeforeChange.maxValue = ( 
                                           valueBeforeChange.maxValue == this.list[key].slider.slider.maxLimit
                                         ) ? 
                                         ( uppermostLimit.maxValue ) : ( valueBeforeChange.maxValue );
            this.list[key].slider.init(this.list[key].displayName, uppermostLimit.minValue, uppermostLimit.maxValue, valueBeforeChange, false);
        }
    }

    /// <summary>
    /// removes an effect from the time line list
    /// and cleans it up when this effect is not applied in the
    /// current time line
    /// </summary>
    /// <param name="effectName"></param>
    internal void RemoveEffect(string effectName) {
        // Unknown names are ignored and raise no onRemoveTimeLine callback.
        if (list.ContainsKey(effectName)) {
            /* the effect with the passed effect name was found, so we remove it */
            Destroy(list[effectName].slider.gameObject);
            list.Remove(effectName);
            /* trigger onRemoveTimeLine */
            onRemoveTimeLine(effectName);
        }

        // Checked even when nothing was removed, so the empty-list indicator matches the count
        // after any call.
        if (this.list.Count == 0) {
            /* if there are nomore ranges left, show the empty list text Holder */
            this.emptyListTextHolder.SetActive(true);
        }
    }

    /// <summary>
    /// sets the value of a slider that belongs to an effectName
    /// with a certain range of two values
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="newValue"></param>
    internal void SetValue(string effectName, RangeOfTwoValue newValue) {
        // The effect must already be in the list, otherwise the dictionary indexer throws
        // KeyNotFoundException.
        SliderWithTwoHandleAndInputFields sliderWithTwoHdlAndInputFields = this.list[effectName].slider;
        sliderWithTwoHdlAndInputFields.init(
                                             this.list[effectName].displayName,
                                             0, ProjectSettingsController.Instance.data.generalVideoSettings.duration,
                                             newValue, false
                                           );
    }

    /// <summary>
    /// for each passed effectTimeline set the according
    /// value
    /// </summary>
    /// <param name="effectTimeLines"></param>
    internal void SetValues(Dictionary<string, RangeOfTwoValue> effectTimeLines) {
        foreach (string effectName in effectTimeLines.Keys) {
            AddEffect(effectName);
            // Safe to call for names that are already listed, because AddEffect skips duplicates
            // and SetValue then overwrites the range.
            SetValue(effectName, effectTimeLines[effectName]);
        }
    }
}
