/*
 * A settings-panel row for text shown by TextMesh objects. It holds the string, font size and
 * color, and SetText writes all three to every target. Set seeds the size and color from the first
 * target. The color picker is found by tag only when the color swatch is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TextProperty : MonoBehaviour
{
    [Header("Text Settings")]
    public InputField FontSize;
    public Image ColorImage;
    public Dropdown FontDropdown;

    public Font DefaultFont;

    public string TextString;
    public List<GameObject> Objects;

    GameObject _colorPickerGo;

    public void Set(string text, string defaultText, List<GameObject> objects)
    {
        this.Objects = objects;
        this.TextString = defaultText;
        transform.FindChild("Text").GetComponent<Text>().text = text;

        // A size already in the field is kept; only an empty field is seeded from the first
        // object.
        if (string.IsNullOrEmpty(FontSize.text))
            if (objects.Count > 0)
                FontSize.text = objects[0].GetComponent<TextMesh>().fontSize.ToString();

        // With no objects, the swatch keeps the color it already has.
        if (objects.Count > 0)
            ColorImage.color = objects[0].GetComponent<TextMesh>().color;

        SetText();
    }

    public void TextEndEdit(string text)
    {
        TextString = text;
        SetText();
    }

    public void SetText()
    {
        foreach (var item in Objects)
            item.gameObject.GetComponent<TextMesh>().text = TextString;

        SetFontSize();
        // The swatch color is reapplied here so that text, size and color all reach the targets
        // together, which TriggerAnimationParameters relies on.
        SetColor(ColorImage.color);
    }

    public void SetFontSize()
    {
        int size = AnimationSettingsController.ParseInt(FontSize.text);

        foreach (var item in Objects)
            item.gameObject.GetComponent<TextMesh>().fontSize = size;
    }
    public void ColorClick()
    {
        Initialization();
        _colorPickerGo.SetActive(true);

        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(SetColor);
        ColorPickerController.Instance.SetColor(ColorImage.color);
    }
    void SetColor(Color color)
    {
        ColorImage.color = color;
        SetTextColor();
    }

    void SetTextColor()
    {
        foreach (var item in Objects)
            item.gameObject.GetComponent<TextMesh>().color = ColorImage.color;
    }

    void Initialization()
    {
        // The picker is taken to be the first child of the object tagged ColorPicker, and it is
        // looked up again on every click.
        _colorPickerGo = GameObject.FindGameObjectWithTag("ColorPicker").transform.GetChild(0).gameObject;
        Debug.Log("Color Picker == null - " + (_colorPickerGo == null));
    }
}
