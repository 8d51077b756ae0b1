/*
 * A settings-panel row for a directional Light. Set copies the light's color, enabled flag and
 * intensity into fields. Each change handler stores one new value and calls SetLight, which pushes
 * all three values back to the light and updates the swatch.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionalLightProperty : MonoBehaviour
{
    public bool enabled;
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
        enabled = Light.enabled;
        intencity = Light.intensity;

        SetLight();
    }

    public void SetLight()
    {
        // The Light is looked up again because
        // LightPropertiesController.TriggerAnimationParameters can reassign Object without calling
        // Set.
        Light = Object.GetComponent<Light>();

        ColorImage.color = color;

        Light.color = color;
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

    public void Click()
    {
        ColorPickerController.Instance.activateObject.SetActive(true);

        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(ChangeColor);
        ColorPickerController.Instance.SetColor(ColorImage.color);
    }
}
