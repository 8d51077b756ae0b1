/*
 * Registers this object's Text with LocalizationController, by default under the EditLogoPanel
 * section and the chosen key, so each language change rewrites it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationWand : MonoBehaviour
{
    public LocalizationSections SectionValue = LocalizationSections.EditLogoPanel;
    public EditLogoPanelSection KeyValue;

    // Use this for initialization
    void Start()
    {
        string sectionValue = SectionValue.ToString(),
               keyValue = KeyValue.ToString();

        LocalizationController.AddElement(new LocalObject(sectionValue, keyValue, GetComponent<Text>()));
    }
}
