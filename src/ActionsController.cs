using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Undo and redo history of the editor's recorded edits: filter field values, filter install and
/// uninstall, colours and the magic wand. Also counts the changes since the last save or load,
/// which the quit question reads.
/// </summary>
public class ActionsController : MonoBehaviour
{
    private static ActionsController msInstance = null;
    public static ActionsController Instance { get { return msInstance; } }

    /// <summary>
    /// True when an action was recorded, undone or redone since the last save or load.
    /// </summary>
    public static bool HasChangesAfterSave { get { return msChangesCounter != 0; } }

    private static int msChangesCounter = 0;

    /// <summary>
    /// Actions before _doneCount are done and can be undone; the ones from it on were undone and
    /// can be redone.
    /// </summary>
    private List<RecordedAction> _actions = new List<RecordedAction>();
    private int _doneCount = 0;

    // Set while an undo or redo runs, so what it does is not recorded as a new action.
    private bool _isReplaying = false;

    private class RecordedAction
    {
        public UnityAction Undo;
        public UnityAction Redo;
    }

    private void Awake()
    {
        msInstance = this;
        // A newly opened editor holds no unsaved change.
        msChangesCounter = 0;
    }

    public static void ResetChangesCounter()
    {
        msChangesCounter = 0;
    }

    public void ClearActions()
    {
        _actions.Clear();
        _doneCount = 0;
    }

    public void Undo()
    {
        if (_doneCount == 0)
            return;

        _doneCount--;
        Replay(_actions[_doneCount].Undo);
    }

    public void Redo()
    {
        if (_doneCount == _actions.Count)
            return;

        _doneCount++;
        Replay(_actions[_doneCount - 1].Redo);
    }

    public void ChangeFieldValue(string filterName, string fieldName, object oldValue, object newValue)
    {
        AddAction(() => SetFilterFieldValue(filterName, fieldName, oldValue),
                  () => SetFilterFieldValue(filterName, fieldName, newValue));
    }

    public void InstalFilter(string filterName)
    {
        AddAction(() => SetFilterInstalled(filterName, false),
                  () => SetFilterInstalled(filterName, true));
    }

    /// <summary>
    /// Called before the panel resets the filter's settings to defaults, so undo can bring back the
    /// values it had.
    /// </summary>
    public void DeinstalFilter(FilterData data)
    {
        // Kept in the form a project file gives back, which is the form LoadFromObject reads.
        object settings = MiniJSON.Json.Deserialize(MiniJSON.Json.Serialize(data.settings.SaveToObject()));
        AddAction(() =>
                  {
                      data.settings.LoadFromObject(settings);
                      SetFilterInstalled(data.name, true);
                  },
                  () => SetFilterInstalled(data.name, false));
    }

    public void ChangeColor(UnityAction<Color> apply, Color oldColor, Color newColor)
    {
        AddAction(() => apply(oldColor), () => apply(newColor));
    }

    public void ChangeMagicWandTexture(UnityAction<Color[]> apply, Color[] oldPixels, Color[] newPixels)
    {
        AddAction(() => apply(oldPixels), () => apply(newPixels));
    }

    /// <summary>
    /// doAction runs on redo, undoAction on undo.
    /// </summary>
    public void BasicEventAction(UnityAction doAction, UnityAction undoAction)
    {
        AddAction(undoAction, doAction);
    }

    /// <summary>
    /// Only persistent (inspector-wired) listeners are toggled; listeners added in code keep
    /// firing.
    /// </summary>
    public static void StopDropdownOnValueChangeActions(Dropdown.DropdownEvent dropdownEvent) {
        for (int i = 0; i < dropdownEvent.GetPersistentEventCount(); i++) {
            dropdownEvent.SetPersistentListenerState(i, UnityEngine.Events.UnityEventCallState.Off);
        }
    }

    public static void StartDropdownOnValueChangeActions(Dropdown.DropdownEvent dropdownEvent) {
        for (int i = 0; i < dropdownEvent.GetPersistentEventCount(); i++) {
            dropdownEvent.SetPersistentListenerState(i, UnityEngine.Events.UnityEventCallState.EditorAndRuntime);
        }
    }

    /// <summary>
    /// A new action drops the undone ones: they can no longer be redone.
    /// </summary>
    private void AddAction(UnityAction undo, UnityAction redo)
    {
        if (_isReplaying)
            return;

        _actions.RemoveRange(_doneCount, _actions.Count - _doneCount);
        _actions.Add(new RecordedAction { Undo = undo, Redo = redo });
        _doneCount = _actions.Count;
        msChangesCounter++;
    }

    private void Replay(UnityAction action)
    {
        _isReplaying = true;
        action();
        _isReplaying = false;
        msChangesCounter++;
    }

    /// <summary>
    /// The filter's settings are shown first, because the settings controller sets only a field
    /// whose view is shown.
    /// </summary>
    private void SetFilterFieldValue(string filterName, string fieldName, object value)
    {
        FilterPanelController panel = FilterPanelController.Instance;
        panel.IsNeedAddAction = false;
        FilterCell cell = panel.GetCellWithFilter(filterName);
        if (cell != null)
        {
            cell.onItemClick();
        }
        panel.settingsController.SetFieldValue(filterName, fieldName, value);
        panel.IsNeedAddAction = true;
    }

    /// <summary>
    /// Goes through the filter's toggle, as a click does, so the panel, the camera and the timeline
    /// follow.
    /// </summary>
    private void SetFilterInstalled(string filterName, bool installed)
    {
        FilterPanelController panel = FilterPanelController.Instance;
        panel.IsNeedAddAction = false;
        FilterCell cell = panel.GetCellWithFilter(filterName);
        if (cell != null)
        {
            cell.installedToggle.isOn = installed;
        }
        panel.IsNeedAddAction = true;
    }
}
