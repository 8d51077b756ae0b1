/*
 * Links a two-handle range slider with a pair of text fields for its low and high ends and raises
 * onChange with the slider's range after each edit. Callbacks are ignored until init has set the
 * limits and value, and syncData copies either the slider into both fields or both fields into the
 * slider. mChanged is held during the copy so the change events it triggers do not sync back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SliderWithTwoHandleAndInputFields : MonoBehaviour
{
    public InputField leftText = null;
    public InputField rightText = null;
    public SliderWithTwoHandler slider = null;
    public Text nameLabel = null;

    [SerializeField]
    public SliderBaseEvent onChange = new SliderBaseEvent();

    [System.Serializable]
    public class SliderBaseEvent : UnityEvent<RangeOfTwoValue> { }

    bool mIsInitialized = false;
    bool mChanged = false;

    float mMin = float.MinValue;
    float mMax = float.MaxValue;

    public void init(string name, float minValue, float maxValue, RangeOfTwoValue currentValue, bool isInt = false)
    {
        nameLabel.text = name;

        // Both fields show the current range, zero too, since editing one field reads the other.
        leftText.text = currentValue.minValue.ToString();
        rightText.text = currentValue.maxValue.ToString();

        // Passing float.MinValue or float.MaxValue leaves that end at the float extreme instead of
        // a fixed default.
        if (Mathf.Abs(minValue + float.MaxValue) > Mathf.Epsilon)
        {
            slider.minLimit = minValue;
        }
        else
        {
            slider.minLimit = float.MinValue;
        }

        if (Mathf.Abs(maxValue - float.MaxValue) > Mathf.Epsilon)
        {
            slider.maxLimit = maxValue;
        }
        else
        {
            slider.maxLimit = float.MaxValue;
        }

        slider.value = currentValue;
        slider.wholeNumbers = isInt;
        mMin = slider.minLimit;
        mMax = slider.maxLimit;
        mIsInitialized = true;
    }

    public void onSliderChange()
    {
        if (mIsInitialized)
        {
            if (!mChanged)
            {
                syncData(true);
                notify();
            }
        }
    }

    public void onInputChange()
    {
        if (mIsInitialized)
        {
            if (!mChanged)
            {
                syncData(false);
                notify();
            }
        }
    }

    void notify()
    {
        onChange.Invoke(slider.value);
    }

    void syncData(bool isFromSlider)
    {
        mChanged = true;

        if (isFromSlider)
        {
            leftText.text = slider.value.minValue.ToString();
            rightText.text = slider.value.maxValue.ToString();
        }
        else
        {
            RangeOfTwoValue value = new RangeOfTwoValue(slider.value.minValue, slider.value.minValue);
            // The out argument overwrites the seeded value, and a failed parse falls back to the
            // outer limit for that end.
            if(!float.TryParse(leftText.text, out value.minValue))
            {
                value.minValue = mMin;
            }

            if (!float.TryParse(rightText.text, out value.maxValue))
            {
                value.maxValue = mMax;
            }

            // Each end is clamped to the limits on its own; e.g. limits 0 to 100 with left "abc"
            // and right "150" give 0 and 100.
            value.minValue = Mathf.Clamp(value.minValue, mMin, mMax);
            value.maxValue = Mathf.Clamp(value.maxValue, mMin, mMax);
            slider.value = value;
            // The fields are rewritten from the slider on every keystroke, not only when editing
            // ends.
            leftText.text = slider.value.minValue.ToString();
            rightText.text = slider.value.maxValue.ToString();
        }

        mChanged = false;
    }
}
