/*
 * Loads the frame rate and resolution choices from an XML asset in Resources and fills two
 * dropdowns with their names. Each list keeps its entries in the same order as its dropdown's
 * options, so the selected option index picks the matching entry in the properties. The duration
 * to record is read from the project settings each time it is asked for, so a changed duration
 * applies at the next read.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame rate and resolution of the rendered video, picked in two dropdowns. The choices are read
/// from Resources/VideoSettings.xml; the first of each list is picked at start.
/// </summary>
public class RecordingSettingsController : MonoBehaviour
{
    private const string VIDEO_SETTINGS_XML = "VideoSettings";

    private static RecordingSettingsController msInstance = null;

    [SerializeField]
    private Dropdown framerateDropdown;
    [SerializeField]
    private Dropdown resolutionDropdown;

    /// <summary>
    /// Entry i matches option i of framerateDropdown, and likewise for resolutions; Awake fills
    /// each list and its dropdown in one pass.
    /// </summary>
    private List<VideoFramerate> framerates = new List<VideoFramerate>();
    private List<VideoResolution> resolutions = new List<VideoResolution>();

    public static RecordingSettingsController Instance
    {
        get { return msInstance; }
    }

    public float SeletedFaramerate
    {
        // With an empty framerate list this throws ArgumentOutOfRangeException.
        get { return framerates[framerateDropdown.value].Framerate; }
    }

    public Vector2 SelectedResolution
    {
        get
        {
            VideoResolution resolution = resolutions[resolutionDropdown.value];
            return new Vector2(resolution.Width, resolution.Height);
        }
    }

    /// <summary>
    /// A recording lasts the whole project.
    /// </summary>
    public float TimeToRecord
    {
        get { return ProjectSettingsController.Instance.data.generalVideoSettings.duration; }
    }

    void Awake()
    {
        // Only the first instance becomes the shared one; a later one still reads the XML and
        // fills its own dropdowns.
        if (msInstance == null)
        {
            msInstance = this;
        }

        XmlParser parser = new XmlParser(Resources.Load<TextAsset>(VIDEO_SETTINGS_XML));
        XmlNode settingsNode = parser.SelectSingleNodeFromDocument(VIDEO_SETTINGS_XML);

        List<string> names = new List<string>();
        foreach (XmlNode node in XmlParser.SelectNodes(XmlParser.SelectSingleNode(settingsNode, "VideoFramerates"), "VideoFramerate"))
        {
            VideoFramerate framerate = new VideoFramerate(node);
            framerates.Add(framerate);
            names.Add(framerate.Name);
        }
        // Clearing first drops any options set in the scene, which keeps option indices aligned
        // with the list.
        framerateDropdown.ClearOptions();
        framerateDropdown.AddOptions(names);

        names = new List<string>();
        foreach (XmlNode node in XmlParser.SelectNodes(XmlParser.SelectSingleNode(settingsNode, "VideoResolutions"), "Resolution"))
        {
            VideoResolution resolution = new VideoResolution(node);
            resolutions.Add(resolution);
            names.Add(resolution.Name);
        }
        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(names);
    }
}
