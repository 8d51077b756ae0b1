using UnityEngine;

/// <summary>
/// this class contains methods for hiding or showing
/// the timeline panel
/// </summary>
public class TimeLinePanelController : MonoBehaviour
{
    [SerializeField]
    GameObject panel;
    [SerializeField]
    TimeLineListController listController;
    void Awake()
    {
        // Starts with the empty indicator shown and the panel hidden, since the list has no ranges
        // yet.
        this.listController.ShowOrHideEmptyListTextHolder(true);
        this.Hide();
    }
    
    /// <summary>
    /// sets the timeline to show state by contents
    /// unchanged
    /// </summary>
    public void Show()
    {
        this.panel.SetActive(true);
    }

    /// <summary>
    /// sets the timeline to hide state by contents
    /// unchanged
    /// </summary>
    public void Hide()
    {
        this.panel.SetActive(false);
    }
}
