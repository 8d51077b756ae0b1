/*
 * Sets the bulb material's _Metallic from the light's intensity: at intensity 3 an active bulb
 * gets 0 and an inactive one 0.3; at intensity 0 they get 0.7 and 1.0.
 */
using UnityEngine;

public class BulbController : MonoBehaviour {

    public Light Light;
    public Material Material;

    void Awake()
    {
        Deactivate();
        Material.SetColor("_Color", Color.white);
    }

    public void Activate()
    {
        Material.SetFloat("_Metallic", 0.7f - (Light.intensity / 3f * 0.7f));
    }

    public void Deactivate()
    {
        Material.SetFloat("_Metallic", 0.3f + (0.7f - Light.intensity / 3f * 0.7f));
    }

    public void UpdateColor()
    {
        Material.SetFloat("_Metallic", 0.7f - (Light.intensity / 3f * 0.7f));
    }
}
