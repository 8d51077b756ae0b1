using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The preview settings of the editor: the enum field that picks the preview border.
/// </summary>
public class PreviewSettingsController : MonoBehaviour
{
    [SerializeField] private EnumField previewBorderField;

    void Awake()
    {
        previewBorderField.Init("Preview Border", typeof(PreviewBorderController.PreviewBorederType), 0, true);
    }

    /// <summary>
    /// The listener gets the enum value of each choice.
    /// </summary>
    public void AddEnumFieldListener(UnityAction<int> action)
    {
        previewBorderField.onChange.AddListener(action);
    }
}
