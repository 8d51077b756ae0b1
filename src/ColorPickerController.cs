/*
 * Wraps a child ColorPicker as one shared instance whose change and exit hooks callers attach and
 * detach. AddListener forwards picker changes to the caller and to the hex field, while
 * AddListenerOnExit adds to the exit button and marks an exit as pending, which RemoveAllListeners
 * fires before clearing change listeners. CloseColorPicker restores the exit button to its sole
 * close action and hides the activated object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using uCPf;
using UnityEngine.Events;

public class ColorPickerController : MonoBehaviour
{
    private static ColorPickerController msInstance = null;
    public static ColorPickerController Instance { get { return msInstance; } }

    public Button ExitButton = null;
    public InputField HEXText = null;
    public GameObject activateObject = null;

    private ColorPicker _colorPicker = null;
    private bool _onExitExec = true;
    

    private void Awake()
    {
        // Only the first instance becomes Instance; later ones still run but are not exposed.
        if (msInstance == null)
            msInstance = this;

        ResetExitButtonListeners();
        _colorPicker = GetComponentInChildren<ColorPicker>(true);
        if (activateObject == null && transform.childCount > 0 && _colorPicker != null)
            activateObject = transform.GetChild(0).gameObject;
        else
            Debug.LogError("Color picker controller no have ColorPicker component in child");
    }

    public void RemoveAllListeners()
    {
        if (!_onExitExec)
        {
            // The click runs the added exit listeners plus CloseColorPicker, which hides
            // activateObject; it is then shown again, so the picker stays visible after a pending
            // exit is flushed.
            ExitButton.onClick.Invoke();
            activateObject.SetActive(true);
        }
        _colorPicker.OnChange.RemoveAllListeners();
    }

    public void AddListener(UnityAction<Color> listener)
    {
        _colorPicker.OnChange.AddListener(listener);
        try
        {
            _colorPicker.OnChange.AddListener(SetHEXText);
        }
        catch
        {

        }
    }

    public void AddListenerOnExit(UnityAction listener)
    {
        ExitButton.onClick.AddListener(listener);
        _onExitExec = false;
    }

    private void ResetExitButtonListeners()
    {
        ExitButton.onClick.RemoveAllListeners();
        ExitButton.onClick.AddListener(CloseColorPicker);
    }

    public void CloseColorPicker()
    {
        ResetExitButtonListeners();
        _onExitExec = true;
        activateObject.SetActive(false);
    }

    public void SetHEX(string HEX)
    {
        SetColor(HEXConverter.hexToColor(HEX));
    }

    public void SetHEXText(Color color)
    {
        HEXText.text = HEXConverter.colorToHex(color);
    }

    public void SetColor(Color color)
    {
        _colorPicker.hsv = color; HEXText.text = HEXConverter.colorToHex(color);
        // UpdateUI runs after a short wait, and StartCoroutine needs this GameObject to be active.
        StartCoroutine(UpdateColorPickerAfterDelay(0.01f));
    }

    private IEnumerator UpdateColorPickerAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        _colorPicker.UpdateUI();
    }

}
