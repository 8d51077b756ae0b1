/*
 * A settings-panel row for one color. It shows the color as a swatch and as hex text, and writes
 * it to the chosen material slot of each target's MeshRenderer and SkinnedMeshRenderer. Set fills
 * the row, and input from the color picker or the hex field reaches it through ChangeColor.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ColorProperty : MonoBehaviour
{
    public Color color;

    public Image ColorImage;
    public InputField HEXField;

    public List<GameObject> Objects;

    GameObject ColorPickerObject;
    int _materialNum;

    public void Set(string Text, Color defaultColor, List<GameObject> Objects, GameObject ColorPickerObject, int materialNum)
    {
        transform.FindChild("Text").GetComponent<Text>().text = Text;
        this.Objects = Objects;
        this.ColorPickerObject = ColorPickerObject;
        color = defaultColor;

        _materialNum = materialNum;

        SetColor();
    }

    public void ChangeColor(Color col)
    {
        color = col;
        // Alpha is forced to 1, so input from the picker or the hex field never makes the material
        // transparent.
        color.a = 1f;

        SetColor();
    }

    public void SetColor()
    {
        ColorImage.color = color;
        HEXField.text = HEXConverter.colorToHex(color);

        foreach (var item in Objects)
        {
            try
            {
                // An object without this renderer, or with fewer than _materialNum + 1 materials,
                // throws here and is skipped. The second try lets an object with either renderer
                // type still be colored.
                item.GetComponent<MeshRenderer>().materials[_materialNum].color = color;
            }
            catch
            {

            }
            try
            {
                item.GetComponent<SkinnedMeshRenderer>().materials[_materialNum].color = color;
            }
            catch
            {
            }
        }
    }

    public void Click()
    {
        ColorPickerObject.SetActive(true);

        // Clearing the listeners first stops the shared picker from still updating a row that was
        // opened earlier.
        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(ChangeColor);
        ColorPickerController.Instance.SetColor(ColorImage.color);
    }

    public void SetHEX(string HEX)
    {
        ChangeColor(HEXConverter.hexToColor(HEX));
    }
}
