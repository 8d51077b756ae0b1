/*
 * Reads one animation's configuration from an XML element into plain fields. These cover a name,
 * slider ranges for speed, camera and logo transforms, axis ratios, framerate and resolution
 * choices, camera position, rotation and colour, and per-role flag sets. The constructor does all
 * the work in one pass. It walks child elements through XmlParser helpers and hands each
 * sub-element to SliderInfo, AxisRatio, VideoFramerate, VideoResolution or UserRoleSettings to
 * parse itself.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Expected layout: the root has Name, AnimationSettings and UserRoles children. AnimationSettings
/// holds the sliders, axis ratios, Logo3Dim rotations, VideoFramerates, VideoResolutions and
/// CameraSettings.
/// </summary>
public class AnimationInformation  {
    public string Name;

    // AnimationSettings Tag
    public SliderInfo SpeedSlider;
    public SliderInfo CameraRotationSlider;
    public SliderInfo LogoSizeX;
    public SliderInfo LogoSizeY;
    public SliderInfo LogoSizeZ;
    public SliderInfo LogoRotationX;
    public SliderInfo LogoRotationY;
    public SliderInfo LogoRotationZ;
    public SliderInfo LogoPositionX;
    public SliderInfo LogoPositionY;
    public SliderInfo LogoPositionZ;
    public AxisRatio LogoSizeAxisRatio;
    public AxisRatio LogoRotationAxisRatio;
    public AxisRatio LogoPositionAxisRatio;
    public SliderInfo CameraZoomSlider;
    public SliderInfo IntervalBefore;
    public SliderInfo IntervalAfter;
    public SliderInfo Logo3Dim;
    public float Logo3DimRotationX;
    public float Logo3DimRotationY;
    public float Logo3DimRotationZ;
    /// <summary>
    /// Both lists start empty, and the constructor appends entries in the order
    /// XmlParser.SelectNodes returns them.
    /// </summary>
    public List<VideoFramerate> Framerates = new List<VideoFramerate>();
    public List<VideoResolution> Resolutions = new List<VideoResolution>();

    // CameraSettings Tag
    public Vector3 CameraPosition;
    public Vector3 CameraRotation;
    /// <summary>
    /// Components are in the 0 to 1 range, scaled by the constructor from the 0 to 255 values in
    /// the XML.
    /// </summary>
    public Color CameraColor;


    // User Roles Settings Tag
    public List<UserRoleSettings> Users = new List<UserRoleSettings>();

    
    /// <summary>
    /// Each slider and axis ratio is looked up by its tag under AnimationSettings. These strings
    /// must match the XML exactly, including SpeedSlide for SpeedSlider.
    /// </summary>
    public AnimationInformation(XmlNode xmlNode)
    {
        Name = XmlParser.GetStringValueFromNode(XmlParser.SelectSingleNode(xmlNode, "Name"));

        XmlNode animationSettingsNode = XmlParser.SelectSingleNode(xmlNode, "AnimationSettings");

        SpeedSlider = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "SpeedSlide"));
        CameraRotationSlider = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "CameraRotationSlider"));
        LogoSizeX = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoSizeX"));
        LogoSizeY = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoSizeY"));
        LogoSizeZ = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoSizeZ"));
        LogoRotationX = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoRotationX"));
        LogoRotationY = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoRotationY"));
        LogoRotationZ = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoRotationZ"));
        LogoPositionX = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoPositionX"));
        LogoPositionY = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoPositionY"));
        LogoPositionZ = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "LogoPositionZ"));
        LogoSizeAxisRatio = new AxisRatio(XmlParser.SelectSingleNode(animationSettingsNode, "LogoSizeAxisRatio"));
        LogoRotationAxisRatio = new AxisRatio(XmlParser.SelectSingleNode(animationSettingsNode, "LogoRotationAxisRatio"));
        LogoPositionAxisRatio = new AxisRatio(XmlParser.SelectSingleNode(animationSettingsNode, "LogoPositionAxisRatio"));
        CameraZoomSlider = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "CameraZoomSlider"));
        IntervalBefore = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "IntervalBefore"));
        IntervalAfter = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "IntervalAfter"));
        Logo3Dim = new SliderInfo(XmlParser.SelectSingleNode(animationSettingsNode, "Logo3Dim"));

        // These three are plain floats, not sliders, read from direct children of
        // AnimationSettings.
        Logo3DimRotationX = GetFloatAnimationSetting(xmlNode,"Logo3DimRotationX");
        Logo3DimRotationY = GetFloatAnimationSetting(xmlNode, "Logo3DimRotationY");
        Logo3DimRotationZ = GetFloatAnimationSetting(xmlNode, "Logo3DimRotationZ");

        // Each VideoFramerate element inside VideoFramerates becomes one entry, which parses
        // itself.
        XmlNodeList framerateNodeList = XmlParser.SelectNodes( XmlParser.SelectSingleNode(XmlParser.SelectSingleNode(xmlNode, "AnimationSettings"), "VideoFramerates"), "VideoFramerate");
        foreach (XmlNode framerateNode in framerateNodeList)
        {
            Framerates.Add(new VideoFramerate(framerateNode));
        }

        // Entries sit under VideoResolutions with the tag Resolution.
        XmlNodeList resolutionNodeList = XmlParser.SelectNodes( XmlParser.SelectSingleNode(XmlParser.SelectSingleNode(xmlNode, "AnimationSettings"),"VideoResolutions"),"Resolution");
        foreach (XmlNode resolutionNode in resolutionNodeList)
        {
            Resolutions.Add(new VideoResolution(resolutionNode));
        }

        // CameraSettings is nested inside AnimationSettings, not a sibling of it.
        XmlNode cameraSettingsNode = XmlParser.SelectSingleNode(XmlParser.SelectSingleNode(xmlNode, "AnimationSettings"), "CameraSettings");

        // Each axis is a named child of Position or Rotation, e.g. Position/XPosition. The parent
        // is looked up again for every axis.
        CameraPosition = new Vector3(XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Position"), "XPosition"), XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Position"), "YPosition"), XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Position"), "ZPosition"));
        CameraRotation = new Vector3(XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Rotation"), "XRotation"), XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Rotation"), "YRotation"), XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Rotation"), "ZRotation"));
        // The XML gives 0 to 255 per channel, and dividing by 255f maps that to Unity's 0 to 1.
        // For example, R 255, G 128, B 0, A 255 becomes (1, about 0.502, 0, 1).
        CameraColor = new Color(XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Color"), "RColor")/255f, XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Color"), "GColor")/255f, XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Color"), "BColor")/255f, XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(cameraSettingsNode, "Color"), "AColor")/255f);

        // UserRoles is a direct child of the root, and each Role inside it becomes one
        // UserRoleSettings.
        XmlNodeList userRolesNodeList = XmlParser.SelectNodes(XmlParser.SelectSingleNode(xmlNode, "UserRoles"), "Role");
        foreach (XmlNode userRolesNode in userRolesNodeList)
        {
            Users.Add(new UserRoleSettings(userRolesNode));
        }
    }

    /// <summary>
    /// Reads AnimationSettings/path. For example, path Logo3DimRotationX reads
    /// AnimationSettings/Logo3DimRotationX.
    /// </summary>
    private float GetFloatAnimationSetting(XmlNode xmlNode, string path)
    {
        return XmlParser.GetFloatValueFromNode(XmlParser.SelectSingleNode(XmlParser.SelectSingleNode(xmlNode, "AnimationSettings"), path));
    }
}
