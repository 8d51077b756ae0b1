using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-side list of editable properties. Its order sets the panel order and the index pairing
/// used by PropertiesController.
/// </summary>
public class PropertiesHolder : MonoBehaviour {
    public List<AnimationProperty> AnimationProperties = new List<AnimationProperty>();
}
