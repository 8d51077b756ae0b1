/*
 * A settings-panel row for a point Light. It works like the directional row but also carries
 * range. Set copies the color, range, enabled flag and intensity from the light. Each change
 * handler updates one field, and SetLight then writes all of them back.
 */
using UnityEngine;
using UnityEngine.UI;

public class PointLightProperty : MonoBehaviour
{
    public bool enabled;
    public float range;
    public Color color;
    public float intencity;

    public Image ColorImage;
    public GameObject Object;

    Light Light;

    public void Set(GameObject Object)
    {
        this.Object = Object;
        Light = this.Object.GetComponent<Light>();

        color = Light.color;
        range = Light.range;
        enabled = Light.enabled;
        intencity = Light.intensity;

        SetLight();
    }

    public void SetLight()
    {
        // The Light is fetched again because LightPropertiesController can reassign Object without
        // calling Set.
        Light = Object.GetComponent<Light>();

        ColorImage.color = color;

        Light.color = color;
        Light.range = range;
        Light.enabled = enabled;
        Light.intensity = intencity;
    }

    public void ChangeColor(Color col)
    {
        color = col;
        color.a = 1f;

        SetLight();
    }

    public void ChangeIntencity(float amount)
    {
        intencity = amount;

        SetLight();
    }

    public void ChangeEnabled(bool active)
    {
        enabled = active;

        SetLight();
    }

    /// <summary>
    /// Handles the range text from an input field. Text that cannot be parsed leaves parsedRange at
    /// 0, so the range becomes 0.
    /// </summary>
    public void ChangeRange(string range)
    {
        float parsedRange;
        float.TryParse(range, out parsedRange);

        this.range = parsedRange;

        SetLight();
    }

    public void Click()
    {
        // Opens the picker through its activateObject and redirects it to this row's ChangeColor,
        // dropping the listeners of any other row.
        ColorPickerController.Instance.activateObject.SetActive(true);

        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(ChangeColor);
        ColorPickerController.Instance.SetColor(ColorImage.color);
    }
}
