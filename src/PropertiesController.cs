/*
 * Builds the animation settings panel. ReplaceAnimationParametersOnscreen clears the old rows and
 * creates one color, text or texture row per holder entry, in holder order, after Initialize has
 * expanded child hierarchies. TriggerAnimationParameters reuses those rows for another holder: it
 * matches row i to entry i, swaps in that entry's objects and reapplies each row's current value
 * rather than the entry's defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropertiesController : MonoBehaviour
{
    [Header("The main Container")]
    public GameObject PanelContainer;

    [Header("Properties containers")]
    public GameObject ColorProperty;
    public GameObject TextProperty;
    public GameObject TextureProperty;

    [Header("Additional containers")]
    public GameObject ColorPickerObject;

    [HeaderAttribute("Added Properties")]
    public List<GameObject> AddedObjects = new List<GameObject>();

    void AddToContainer(GameObject obj)
    {
        obj.transform.SetParent(PanelContainer.transform);
        // Local scale is reset because SetParent keeps world scale by default.
        obj.transform.localScale = Vector3.one;

        AddedObjects.Add(obj);
    }
    void RemoveAllFromContainer()
    {
        foreach (GameObject obj in AddedObjects)
            DestroyImmediate(obj);

        AddedObjects = new List<GameObject>();
    }

    public void ReplaceAnimationParametersOnscreen(PropertiesHolder holder)
    {
        RemoveAllFromContainer();

        for (int i = 0; i < holder.AnimationProperties.Count; i++)
        {
            var prop = holder.AnimationProperties[i];

            // Initialize runs before Objects is read, so a row receives the expanded hierarchy
            // when IncludeChildren is set. The expansion happens only once per property.
            prop.Initialize();

            switch (prop.Type)
            {
                case AnimationPropertyType.Color:
                    GameObject colorPanel = Instantiate(ColorProperty);
                    AddToContainer(colorPanel);

                    colorPanel.GetComponent<ColorProperty>().Set(prop.Text, prop.DefaultColor, prop.Objects, ColorPickerObject, prop.MaterialNumber);
                    break;

                case AnimationPropertyType.Text:
                    GameObject textPanel = Instantiate(TextProperty);
                    AddToContainer(textPanel);

                    textPanel.GetComponent<TextProperty>().Set(prop.Text, prop.DefaultText, prop.Objects);
                    break;

                case AnimationPropertyType.Texture:
                    GameObject texturePanel = Instantiate(TextureProperty);
                    AddToContainer(texturePanel);

                    texturePanel.GetComponent<TextureProperty>().Set(prop.Text, prop.DefaultTexture, prop.Objects, prop.MaterialNumber);
                    break;
            }
        }
    }

    public void TriggerAnimationParameters(PropertiesHolder holder)
    {
        // There is no filtering here: every entry built a row, so index i matches directly. The
        // holder must have at least as many entries as there are rows.
        for (int i = 0; i < AddedObjects.Count; i++)
        {
            GameObject obj = AddedObjects[i];

            holder.AnimationProperties[i].Initialize();

            if (obj.GetComponent("TextProperty"))
            {
                // Only Objects changes here. The row's text, color or texture stays as the user
                // left it and is applied to the new objects.
                obj.GetComponent<TextProperty>().Objects = holder.AnimationProperties[i].Objects;
                obj.GetComponent<TextProperty>().SetText();
            }
            else if (obj.GetComponent("ColorProperty"))
            {
                obj.GetComponent<ColorProperty>().Objects = holder.AnimationProperties[i].Objects;
                obj.GetComponent<ColorProperty>().SetColor();
            }
            else if (obj.GetComponent("TextureProperty"))
            {
                obj.GetComponent<TextureProperty>().Objects = holder.AnimationProperties[i].Objects;
                obj.GetComponent<TextureProperty>().SetTexture();
            }
        }
    }
}
