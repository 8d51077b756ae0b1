using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A slider with two handles that holds a range. Like Unity's Slider, setting value clamps both
/// ends into the limits, rounds them for whole numbers, and fires onValueChanged only when the
/// range changes.
/// </summary>
public class SliderWithTwoHandler : MonoBehaviour
{
    public float minLimit = 0f;
    public float maxLimit = 1f;
    public bool wholeNumbers = false;

    public UnityEvent onValueChanged = new UnityEvent();

    RangeOfTwoValue mValue;

    public RangeOfTwoValue value
    {
        get
        {
            return mValue;
        }

        set
        {
            RangeOfTwoValue newValue = new RangeOfTwoValue(Limit(value.minValue), Limit(value.maxValue));
            if (newValue.minValue == mValue.minValue && newValue.maxValue == mValue.maxValue)
            {
                return;
            }
            mValue = newValue;
            onValueChanged.Invoke();
        }
    }

    float Limit(float handleValue)
    {
        handleValue = Mathf.Clamp(handleValue, minLimit, maxLimit);
        return wholeNumbers ? Mathf.Round(handleValue) : handleValue;
    }
}
