using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On the first quit attempt with unsaved changes, the quit is cancelled and the user is asked
/// whether to save.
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

        // This is cleared after the first attempt, so the next quit, including the one from
        // SaveProject(true) or "exit without saving", goes through.
        _showSaveBeforeClosePanel = false;
    }

    public void QuitApplication()
    {
        Application.Quit();
    }
}
