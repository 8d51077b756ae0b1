/*
 * Registers this object's Text with LocalizationController, by default under the CategoriesPanel
 * section and the chosen key, so language changes rewrite its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationCategories : MonoBehaviour
{
    public LocalizationSections SectionValue = LocalizationSections.CategoriesPanel;
    public CategoriesPanelSection KeyValue;

    // Use this for initialization
    void Start()
    {
        string sectionValue = SectionValue.ToString(),
               keyValue = KeyValue.ToString();

        LocalizationController.AddElement(new LocalObject(sectionValue, keyValue, GetComponent<Text>()));
    }
}
