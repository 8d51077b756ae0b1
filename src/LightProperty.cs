/*
 * Names a scene Light and its type; entries of type All get no panel row.
 */
using UnityEngine;

public enum LightAnimationPropertyType
{
    Directional, Point, All
}

[System.Serializable]
public class LightAnimationProperty {
    public Light Light;
    public LightAnimationPropertyType Type;
}
