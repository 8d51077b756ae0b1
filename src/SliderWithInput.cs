/*
 * Keeps a slider and a text field showing the same float value and raises onChange on each edit
 * and onEndEdit when typing finishes, both with the slider's value. The UI callbacks do nothing
 * until init has set range and value, and each hands off to syncData, which copies one control
 * into the other. mChanged is raised during that copy so the change events the copy itself
 * triggers return at once instead of syncing back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SliderWithInput : MonoBehaviour
{
    public InputField text;
    public Slider slider;
    public Text nameLabel;

    [System.Serializable]
    public class SliderBaseEvent : UnityEvent<float> { }

    [SerializeField]
    public SliderBaseEvent onChange = new SliderBaseEvent();

    [SerializeField]
    public SliderBaseEvent onEndEdit = new SliderBaseEvent();

    bool mIsInitialized = false;
    bool mChanged = false;

    float mMin = float.MinValue;
    float mMax = float.MaxValue;

    public void init(string name, float minValue, float maxValue, float currentValue, bool isInt = false)
    {
        nameLabel.text = name;
        // A zero current value leaves the text field unchanged.
        if (Mathf.Abs(currentValue) >= Mathf.Epsilon)
        {
            text.text = currentValue.ToString();
        }

        // float.MinValue for min, or float.MaxValue for max, means no limit and becomes -15000 or
        // 15000; e.g. min float.MinValue gives |float.MinValue + float.MaxValue| = 0, which is not
        // above Epsilon.
        if (Mathf.Abs(minValue + float.MaxValue) > Mathf.Epsilon)
        {
            slider.minValue = minValue; 
        }
        else
        {
            slider.minValue = -15000f;
        }
        
            if (Mathf.Abs(maxValue - float.MaxValue) > Mathf.Epsilon)
            {
                slider.maxValue = maxValue;
            }
            else
            {
                slider.maxValue = 15000f;
            }

        slider.value = currentValue;
        slider.wholeNumbers = isInt;
        // mMin and mMax are read back from the slider after the defaults above, so syncData checks
        // against the limits actually in use.
        mMin = slider.minValue;
        mMax = slider.maxValue;
        mIsInitialized = true;
    }

    public void onSliderChange()
    {
        if (mIsInitialized)
        {
            if (!mChanged)
            {
               syncData(true);
               onChangeNotify();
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
                onChangeNotify();
            }
        }
    }

    public void onInputEndEdit()
    {
        if (mIsInitialized)
        {
            if (!mChanged)
            {
                syncData(false, true);
                onEndEditNotify();
            }
        }
    }

    void onChangeNotify()
    {
        onChange.Invoke(slider.value);
    }

    void onEndEditNotify()
    {
        onEndEdit.Invoke(slider.value);
    }

    void syncData(bool isFromSlider, bool isEndEdit = false)
    {
        mChanged = true;
       
        if (isFromSlider)
        {
            text.text = slider.value.ToString();
        }
        else
        {

            double textValue = slider.value;

            // Unparsable text, an empty field included, falls back to 0 brought into range; e.g.
            // with range 5 to 10 the slider goes to 5.
            if (!double.TryParse(text.text, out textValue))
            {
                textValue = Mathf.Clamp(0f, mMin, mMax);
            }

            if (textValue >= mMin && textValue <= mMax)
            {
                slider.value = (float)textValue;
            }
            else
            {
                // Out of range input is pinned to the nearer limit; the text is rewritten when the
                // edit ends, e.g. 20 with max 10 shows 10, so a typed 2 can still become 25 with min 10.
                slider.value = textValue <= mMin ? mMin : mMax;
                if (isEndEdit)
                {
                    text.text = slider.value.ToString();
                }
            }
            
        }

        mChanged = false;
    }
}
