/*
 * Keeps a slider and a text input field in sync in both directions.
 */
using UnityEngine;

public class RPSSliderController : MonoBehaviour
{
    public UnityEngine.UI.InputField field;
    // Use this for initialization
    void Start()
    {
        GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener(change);

        field.onValueChanged.AddListener(preset);
    }

    /// <summary>
    /// The slider listener is detached while the value is set, so the typed text is not rewritten
    /// into the field by change, and is reattached afterwards.
    /// </summary>
    public void preset(string t)
    {
        GetComponent<UnityEngine.UI.Slider>().onValueChanged.RemoveListener(change);

        GetComponent<UnityEngine.UI.Slider>().value = AnimationSettingsController.ParseFloat(t);

        GetComponent<UnityEngine.UI.Slider>().onValueChanged.AddListener(change);
    }

    public void change(float c)
    {
        field.text = c.ToString();
    }
}
