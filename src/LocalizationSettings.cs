/*
 * Registers this object's Text with LocalizationController, by default under the SettingsPanel
 * section and the chosen key, so each language change rewrites it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationSettings : MonoBehaviour {

    public LocalizationSections SectionValue=LocalizationSections.SettingsPanel;
    public SettingsPanelSection KeyValue;

    // Use this for initialization
    void Start()
    {
        string sectionValue = SectionValue.ToString(),
               keyValue = KeyValue.ToString();

        LocalizationController.AddElement(new LocalObject(sectionValue, keyValue,GetComponent<Text>()));
    }
}
