/*
 * Registers this object's Text with LocalizationController, by default under the TopAppBar section
 * and the chosen key, so each language change rewrites it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationTopBar : MonoBehaviour
{
    public LocalizationSections SectionValue = LocalizationSections.TopAppBar;
    public TopAppBarSection KeyValue;

    // Use this for initialization
    void Start()
    {
        string sectionValue = SectionValue.ToString(),
               keyValue = KeyValue.ToString();

        LocalizationController.AddElement(new LocalObject(sectionValue, keyValue, GetComponent<Text>()));
    }
}
