/*
 * Lists the typed lights that LightPropertiesController builds rows for.
 */
using UnityEngine;
using System.Collections.Generic;

public class LightPropertiesHolder : MonoBehaviour {
    public List<LightAnimationProperty> LightAnimationProperties = new List<LightAnimationProperty>();
}
