/*
 * Steps through a list of wizard canvases with Next and Previous buttons, keeping the index of the
 * open page in _current.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WizardSwitchController : MonoBehaviour 
{
    public GameObject FinalePreview;
    public GameObject FilterSettingsRect;

    public Button Next;
    public Button Previous;

    public List<GameObject> Canvases;

    private int _current;

    void Start()
    {
        _current = 0;
        Open(_current);
    }

    /// <summary>
    /// Brings Canvases[number] to the front by making it the last sibling, then sets the buttons
    /// from _current. With four canvases, _current 0 hides Previous, 1 shows the filter settings,
    /// and 3 hides Next and shows the final preview.
    /// </summary>
    public void Open(int number)
    {
        Canvases[number].transform.SetAsLastSibling();

        if(_current == 0)
        {
            Previous.gameObject.SetActive(false);
        }
        else
        {
            Previous.gameObject.SetActive(true);
        }

        if(_current == 1)
        {
            FilterSettingsRect.SetActive(true);
        }
        else
        {
            FilterSettingsRect.SetActive(false);
        }

        if(_current == Canvases.Count - 1)
        {
            Next.gameObject.SetActive(false);
            FinalePreview.SetActive(true);
        }
        else
        {
            Next.gameObject.SetActive(true);
            FinalePreview.SetActive(false);
        }
    }

    /// <summary>
    /// The index changes before Open runs, so the button states match the new page.
    /// </summary>
    public void NextEvent()
    {
        Open(++_current);
    }

    public void PreviousEvent()
    {
        Open(--_current);
    }
}
