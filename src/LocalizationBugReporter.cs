/*
 * Registers this object's Text with LocalizationController, by default under the BugReporter
 * section and the chosen key, so each language change rewrites it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationBugReporter : MonoBehaviour
{
    public LocalizationSections SectionValue = LocalizationSections.BugReporter;
    public BugReporterSection KeyValue;

    // Use this for initialization
    void Start()
    {
        string sectionValue = SectionValue.ToString(),
               keyValue = KeyValue.ToString();

        LocalizationController.AddElement(new LocalObject(sectionValue, keyValue, GetComponent<Text>()));
    }
}
