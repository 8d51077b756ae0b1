using System.Collections.Generic;
using System;
using UnityEngine;

public enum AnimationPropertyType
{
    Color, Text, Texture
}

/// <summary>
/// One editable setting. Only the Default field that matches Type is used.
/// </summary>
[System.Serializable]
public class AnimationProperty {
    [Header("Objects that this property changes")]
    public List<GameObject> Objects;
    List<GameObject> _NewObjects;

    [Header("Text to display on settings panel")]
    public string Text;

    [Header("Type of this property")]
    public AnimationPropertyType Type;

    public Color DefaultColor;
    public string DefaultText;
    public Texture2D DefaultTexture;

    public bool IncludeChildren = false;
    public int MaterialNumber = 0;

    /// <summary>
    /// With IncludeChildren, Objects is replaced by every object in each listed hierarchy, once:
    /// the panels call this each time they are shown. Without it, the list is left as it is.
    /// </summary>
    public void Initialize()
    {
        if (IncludeChildren && _NewObjects == null)
        {
            _NewObjects = new List<GameObject>();
            foreach (GameObject obj in Objects)
                AddChildren(obj);

            Objects = _NewObjects;
        }
    }

    /// <summary>
    /// The walk is depth-first, adding children before their parent. For example, A with child B
    /// gives [B, A].
    /// </summary>
    void AddChildren(GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
            AddChildren(obj.transform.GetChild(i).gameObject);

        _NewObjects.Add(obj);
    }
}
