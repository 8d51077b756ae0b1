/*
 * Builds the light settings panel. ReplaceAnimationParametersOnscreen destroys the current rows
 * and creates one directional or point row per holder entry, keeping the rows in order in
 * AddedObjects. TriggerAnimationParameters later points those same rows at another holder's lights
 * by position and reapplies each row's stored values. Entries of type All get no row.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LightPropertiesController : MonoBehaviour {
    [Header("The main Container")]
    public GameObject PanelContainer;

    [Header("Properties containers")]
    public GameObject DirectionalProperty;
    public GameObject PointProperty;

    [Header("Added Properties")]
    public List<GameObject> AddedObjects = new List<GameObject>();

    void AddToContainer(GameObject obj)
    {
        obj.transform.SetParent(PanelContainer.transform);
        // SetParent keeps world scale by default, so local scale is reset to one.
        obj.transform.localScale = Vector3.one;

        AddedObjects.Add(obj);
    }
    void RemoveAllFromContainer()
    {
        foreach (GameObject obj in AddedObjects)
            DestroyImmediate(obj);

        // A fresh list replaces the old one so that the destroyed rows are not kept as entries.
        AddedObjects = new List<GameObject>();
    }

    public void ReplaceAnimationParametersOnscreen(LightPropertiesHolder holder)
    {
        RemoveAllFromContainer();

        foreach (LightAnimationProperty prop in holder.LightAnimationProperties)
        {
            switch (prop.Type)
            {
                case LightAnimationPropertyType.Directional:
                    GameObject directionalPanel = Instantiate(DirectionalProperty);
                    AddToContainer(directionalPanel);

                    directionalPanel.GetComponent<DirectionalLightProperty>().Set(prop.Light.gameObject);
                    break;

                case LightAnimationPropertyType.Point:
                    GameObject pointPanel = Instantiate(PointProperty);
                    AddToContainer(pointPanel);

                    pointPanel.GetComponent<PointLightProperty>().Set(prop.Light.gameObject);
                    break;
            }
        }
    }

    /// <summary>
    /// Panel i is paired with the holder's i-th entry that is not of type All, as the panels were
    /// built. The holder must list its entries in the same order as the one used to build the panels.
    /// </summary>
    public void TriggerAnimationParameters(LightPropertiesHolder holder)
    {
        // Dropping All entries keeps the indices aligned with the rows, because rows exist only
        // for Directional and Point entries. Example: a holder with [Directional, All, Point]
        // gives rows 0 and 1, which match filtered lights 0 and 1.
        List<LightAnimationProperty> lights = holder.LightAnimationProperties.FindAll(prop => prop.Type != LightAnimationPropertyType.All);
        for (int i = 0; i < AddedObjects.Count; i++)
        {
            GameObject obj = AddedObjects[i];

            // The lookup by string returns null when the component is absent, and a null Unity
            // object tests false.
            if (obj.GetComponent("DirectionalLightProperty"))
            {
                obj.GetComponent<DirectionalLightProperty>().Object = lights[i].Light.gameObject;
                obj.GetComponent<DirectionalLightProperty>().SetLight();
            }
            else if (obj.GetComponent("PointLightProperty"))
            {
                obj.GetComponent<PointLightProperty>().Object = lights[i].Light.gameObject;
                obj.GetComponent<PointLightProperty>().SetLight();
            }
        }
    }
}
