/*
 * Shows exactly one of three preview border objects, chosen by an enum field on the settings
 * controller. Start subscribes to changes of that field, and each change hides all borders before
 * enabling the matching one.
 */
using UnityEngine;

public class PreviewBorderController : MonoBehaviour
{
    [SerializeField] private GameObject landscapeBorder;
    [SerializeField] private GameObject portraitBorder;
    [SerializeField] private GameObject squareBorder;

    [SerializeField] private PreviewSettingsController settingsController;

    /// <summary>
    /// Values follow declaration order, so landscape is 0, portrait 1 and square 2.
    /// </summary>
    public enum PreviewBorederType
    {
        landscape, portrait, square
    }

    void Start()
    {
        // The listener's value is cast to the enum by number, so a value of 1 shows the portrait
        // border.
        settingsController.AddEnumFieldListener((value) => { ChangePreviewBorder((PreviewBorederType)value); });
    }

    internal void ChangePreviewBorder(PreviewBorederType borderType)
    {
        // All borders are hidden first, so a value outside the three cases leaves none of them
        // visible.
        landscapeBorder.SetActive(false);
        portraitBorder.SetActive(false);
        squareBorder.SetActive(false);
        switch (borderType)
        {
            case PreviewBorederType.landscape:
                landscapeBorder.SetActive(true);
                break;
            case PreviewBorederType.portrait:
                portraitBorder.SetActive(true);
                break;
            case PreviewBorederType.square:
                squareBorder.SetActive(true);
                break;
        }
    }
}
