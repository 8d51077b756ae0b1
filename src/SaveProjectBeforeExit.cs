using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On a quit attempt with unsaved changes, the quit is cancelled and the user is asked whether to
/// save.
/// </summary>
public class SaveProjectBeforeExit:MonoBehaviour
{
    public GameObject SaveProjectPanel;
    public SaveLoad ProjectSaveLoad;

    private bool _showSaveBeforeClosePanel = true;

    private void OnApplicationQuit()
    {
        if (_showSaveBeforeClosePanel && ActionsController.HasChangesAfterSave)
        {
            Application.CancelQuit();

            WindowWithQuestionController.Instance.Open(() => ProjectSaveLoad.SaveProject(true),
                                                       QuitApplication,
                                                       "Save project before closing?",
                                                       "SAVE",
                                                       "EXIT WITHOUT SAVING");
        }
    }

    /// <summary>
    /// The question is not asked again, so the quit of "exit without saving" goes through. The quit
    /// of SaveProject(true) goes through as the save leaves no unsaved changes; a cancelled save
    /// keeps the question for the next quit.
    /// </summary>
    public void QuitApplication()
    {
        _showSaveBeforeClosePanel = false;
        Application.Quit();
    }
}
