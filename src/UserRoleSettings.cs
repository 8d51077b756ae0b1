/*
 * Turns one Role element into a role name and a set of on/off flags named after features such as
 * rotation, position, scale, camera zoom, framerate and resolution. Every flag is read the same
 * way, through GetBoolFromRoleSetting, from a RoleSettings child whose tag matches the field name.
 */
using UnityEngine;
using System.Xml;

public class UserRoleSettings
{
    public string Name;
    public bool RotationEnable;
    public bool PositionEnable;
    public bool ScaleEnable;
    public bool EditModeEnable;
    public bool VideoBackgroundEnable;
    public bool FrontVideoEnable;
    public bool SpeedSliderEnable;
    public bool CameraRotationEnable;
    public bool CameraZoomEnable;
    public bool Dim3ScaleEnable;
    public bool Dim3ColorEnable;
    public bool LogoOverlayColorEnable;
    public bool BackgroundColorEnable;
    public bool AnimationRangeEnable;
    public bool IntervalBeforeEnable;
    public bool IntervalAfterEnable;
    public bool FramerateEnable;
    public bool ResolutionEnable;
    public bool TransparentVideoEnable;

    /// <summary>
    /// Each flag's tag equals its field name. Adding a flag therefore means adding a field, a line
    /// here and a matching RoleSettings child in the XML. A flag with no line here stays false.
    /// </summary>
    public UserRoleSettings(XmlNode xmlNode)
    {
        // RoleName sits directly under Role, while every flag sits one level deeper under
        // RoleSettings.
        Name = XmlParser.GetStringValueFromNode(XmlParser.SelectSingleNode(xmlNode, "RoleName"));

        RotationEnable = GetBoolFromRoleSetting(xmlNode, "RotationEnable");
        PositionEnable = GetBoolFromRoleSetting(xmlNode, "PositionEnable");
        ScaleEnable = GetBoolFromRoleSetting(xmlNode, "ScaleEnable");
        EditModeEnable = GetBoolFromRoleSetting(xmlNode, "EditModeEnable");
        VideoBackgroundEnable = GetBoolFromRoleSetting(xmlNode, "VideoBackgroundEnable");
        FrontVideoEnable = GetBoolFromRoleSetting(xmlNode, "FrontVideoEnable");
        SpeedSliderEnable = GetBoolFromRoleSetting(xmlNode, "SpeedSliderEnable");
        CameraRotationEnable = GetBoolFromRoleSetting(xmlNode, "CameraRotationEnable");
        CameraZoomEnable = GetBoolFromRoleSetting(xmlNode, "CameraZoomEnable");
        Dim3ScaleEnable = GetBoolFromRoleSetting(xmlNode, "Dim3ScaleEnable");
        Dim3ColorEnable = GetBoolFromRoleSetting(xmlNode, "Dim3ColorEnable");
        LogoOverlayColorEnable = GetBoolFromRoleSetting(xmlNode, "LogoOverlayColorEnable");
        BackgroundColorEnable = GetBoolFromRoleSetting(xmlNode, "BackgroundColorEnable");
        AnimationRangeEnable = GetBoolFromRoleSetting(xmlNode, "AnimationRangeEnable");
        IntervalBeforeEnable = GetBoolFromRoleSetting(xmlNode, "IntervalBeforeEnable");
        IntervalAfterEnable = GetBoolFromRoleSetting(xmlNode, "IntervalAfterEnable");
        FramerateEnable = GetBoolFromRoleSetting(xmlNode, "FramerateEnable");
        ResolutionEnable = GetBoolFromRoleSetting(xmlNode, "ResolutionEnable");
        TransparentVideoEnable = GetBoolFromRoleSetting(xmlNode, "TransparentVideoEnable");
    }

    /// <summary>
    /// A setting is on only when its value under RoleSettings reads as the integer 1. A value of 0,
    /// 2 or any other integer gives false.
    /// </summary>
    private bool GetBoolFromRoleSetting(XmlNode xmlNode, string path)
    {
        return XmlParser.GetIntValueFromNode(XmlParser.SelectSingleNode(XmlParser.SelectSingleNode(xmlNode, "RoleSettings"), path)) == 1 ? true : false;
    }
}
