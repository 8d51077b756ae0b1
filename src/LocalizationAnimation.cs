/*
 * Registers this object's Text with LocalizationController, by default under the
 * AnimationSettingsPanel section and the chosen key, so language changes rewrite its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationAnimation : MonoBehaviour
{
    public LocalizationSections SectionValue = LocalizationSections.AnimationSettingsPanel;
    public AnimationSettingsSection KeyValue;

    // Use this for initialization
    void Start ()
    {
        string sectionValue = SectionValue.ToString(),
               keyValue = KeyValue.ToString();

        LocalizationController.AddElement (new LocalObject(sectionValue, keyValue, GetComponent<Text>()));
       

    }
}
