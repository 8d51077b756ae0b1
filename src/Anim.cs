using System;
using UnityEngine;

/// <summary>
/// One animation a user can pick: either a free one whose prefabs ship with the project, or a pack
/// animation whose preview, model and settings come from bundles. Kept in the local pack data, so
/// the prefab and settings references are left out of serialization.
/// </summary>
[Serializable]
public class Anim
{
    public string Id;
    public int Version;
    public string Name;

    public string AnimBundleUrl;
    public string AnimBundleVersion;
    public string UIBundleUrl;
    public string UIBundleVersion;
    public string SettingsBundleUrl;
    public string SettingsBundleVersion;

    [NonSerialized]
    public GameObject AnimGameObject;
    [NonSerialized]
    public GameObject UIGameObject;
    [NonSerialized]
    public TextAsset SettingsXml;

    public Anim(string id, int version, string name, GameObject animGO, GameObject uiGO, TextAsset settingsXml)
    {
        Id = id;
        Version = version;
        Name = name;
        AnimGameObject = animGO;
        UIGameObject = uiGO;
        SettingsXml = settingsXml;
    }

    public Anim(string id, int version, string name, string animBundleUrl, string animBundleVersion,
        string uiBundleUrl, string uiBundleVersion, string settingsBundleUrl, string settingsBundleVersion)
    {
        Id = id;
        Version = version;
        Name = name;
        AnimBundleUrl = animBundleUrl;
        AnimBundleVersion = animBundleVersion;
        UIBundleUrl = uiBundleUrl;
        UIBundleVersion = uiBundleVersion;
        SettingsBundleUrl = settingsBundleUrl;
        SettingsBundleVersion = settingsBundleVersion;
    }

    /// <summary>
    /// True for an animation that carries its prefab, which only the free ones do; a pack
    /// animation, or one read back from the local data, has to load its bundles.
    /// </summary>
    public bool IsLocalAnim()
    {
        return AnimGameObject != null;
    }
}
