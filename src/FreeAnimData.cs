using System;
using UnityEngine;

/// <summary>
/// A free animation as set in the inspector: its prefabs and settings ship with the project.
/// </summary>
[Serializable]
public class FreeAnimData
{
    public string Id;
    public int Version;
    public string Name;
    public GameObject AnimGameObject;
    public GameObject UIGameObject;
    public TextAsset SettingsXml;
}
