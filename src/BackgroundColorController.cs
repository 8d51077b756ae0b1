using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The background colour setting: a preview of the colour that opens the shared colour picker.
/// </summary>
public class BackgroundColorController : MonoBehaviour
{
    [SerializeField]
    private Image preview;

    /// <summary>
    /// UI handler for a click on the preview.
    /// </summary>
    public void ChooseColorEvent()
    {
        ColorPickerController.Instance.activateObject.SetActive(true);
        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(GameController.Instance.SetBackgroundColor);
        ColorPickerController.Instance.SetColor(preview.color);
    }

    public void SetBackgroundColor(Color color)
    {
        preview.color = color;
    }
}
