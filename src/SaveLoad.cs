/*
 * Drives project saving and loading from the file panels. The four panel input fields and the file
 * dialogs all feed one shared path, which Save passes to SaveFiltersManager to write the project
 * JSON. Once a path is set by a dialog, a panel or a load, SaveProject reuses it without asking
 * again, while SaveAsProject always asks. Loading also sets the path and resets the change
 * counter, so the loaded state counts as saved. The static Serialize and DeSerialize methods read
 * and write ProjectSettings as XML, separately from the JSON flow.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class SaveLoad:MonoBehaviour
{
    [Header("File Panel")]
    public GameObject Panel;
    public GameObject PanelAs;
    public GameObject PanelWithClose;
    public GameObject PanelWithCloseAs;
    public InputField Text;
    public InputField TextAs;
    public InputField TextWithClose;
    public InputField TextWithCloseAs;
    public GameObject AnimChangedSavePanel;

    [Header("Controllers")]
    public AnimationSettingsController Controller;
    public PacksController PacksController;
    private ProjectSettings ProjectSetting;
    private GameController _gameController;
    public PushNotificationsController PushController;

    [Header("Colors")]
    public Image Logo3DColor;
    public Image ImageBitmapColor;
    public Image BackgroundColor;

    [Header("Animation params")]
    public PropertiesController ParamsParentController;

    /// <summary>
    /// Shared target for saving and loading; empty means no file has been chosen yet.
    /// </summary>
    private string path = "";

    /// <summary>
    /// One-shot callback: Save invokes it and then clears it, whether or not a file was written.
    /// </summary>
    public UnityEngine.Events.UnityAction onSaveAction = null;

    void Start()
    {
        _gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    public void OpenSavePanel()
    {
        Panel.SetActive(true);
    }

    public void OpenSavePanelWithClose()
    {
        PanelWithClose.SetActive(true);
    }

    public void OpenSaveAsPanel()
    {
        PanelAs.SetActive(true);
    }

    public void OpenSaveAsPanelWithClose()
    {
        PanelWithCloseAs.SetActive(true);
    }

    public void SetPath()
    {
        // The panel setters copy the text as typed; an empty field leaves path empty, so the next
        // SaveProject opens a dialog.
        path = Text.text;
    }

    public void SetPathOnClose()
    {
        path = TextWithClose.text;
    }

    public void SetPathAs()
    {
        path = TextAs.text;
    }

    public void SetPathOnCloseAs()
    {
        path = TextWithCloseAs.text;
    }

    public void SaveAsProject(bool closeAppAfterSaving = false)
    {
        // The dialog result replaces any earlier path. If the dialog is cancelled the path is left
        // empty, and Save then writes nothing but still closes panels.
        path = FileOperations.Save("Save As Project File", _gameController.CurrentProjectPath,FileType.Project,"");

        if (!string.IsNullOrEmpty(path)) {
            _gameController.SetLoadedProjectPath(path);
        }

        Save();

        // The quit comes after Save, so the file is written before the application exits; a
        // cancelled dialog wrote nothing, so the application stays open.
        if (closeAppAfterSaving && !string.IsNullOrEmpty(path)) {
            Application.Quit();
        }
    }

    public void SaveProject(bool closeAppAfterSaving = false)
    {
        Debug.Log("Project SaveLoad Path: " + path);
        // Asks only when no path is known, so after the first save or a load this writes straight
        // to the same file.
        if (String.IsNullOrEmpty(path)) {
            path = FileOperations.Save("Save Project File", _gameController.CurrentProjectPath, FileType.Project, "");

            if (!string.IsNullOrEmpty(path)) {
                _gameController.SetLoadedProjectPath(path);
            }
        }

        Save();

        // A cancelled dialog wrote nothing, so the application stays open.
        if (closeAppAfterSaving && !string.IsNullOrEmpty(path)) {
            Application.Quit();
        }
    }

    /// <summary>
    /// Panels are closed even when no file was written; the change counter is reset only when one
    /// was. PanelWithCloseAs is left active here.
    /// </summary>
    public void Save()
    {
        if (!string.IsNullOrEmpty(path)) {
            SaveProjectToFile(path);
            ActionsController.ResetChangesCounter();
        }

        //closing panel
        Panel.SetActive(false);
        PanelAs.SetActive(false);
        PanelWithClose.SetActive(false);

        if(onSaveAction != null) {
            onSaveAction.Invoke();
            onSaveAction = null;
        }
    }

    private void SaveProjectToFile(string path)
    {
        SaveFiltersManager.sharedInstane.saveChangesToFile(path);

        PushController.AddNotification("Save", "Project has been saved.\n You can find it in your output folder.");
    }

    public void LoadProject(string pathToLoad = "")
    {
        pathToLoad = FileOperations.Open("Select Project File", _gameController.CurrentProjectPath, FileType.Project);
        // A null result means the dialog was cancelled; the argument passed in is always replaced
        // by the dialog's result.
        if (pathToLoad == null) {
            return;
        }

        pathToLoad = pathToLoad.Replace("file://", "");

        if (!string.IsNullOrEmpty(pathToLoad) && File.Exists(pathToLoad)) {
            // The path is set only on success, so a missing file keeps the previous save target.
            path = pathToLoad;
            SaveFiltersManager.sharedInstane.loadChangesFromFile(pathToLoad);
            _gameController.SetLoadedProjectPath(pathToLoad);
            ActionsController.ResetChangesCounter();
        } else {
            Debug.LogError("File " + pathToLoad + " not found");
        }
    }

    public static void Serialize(ProjectSettings details, string path)
    {
        XmlSerializer xs = new XmlSerializer(typeof(ProjectSettings));
        // StreamWriter opens the file for overwriting, which replaces any earlier content.
        using (TextWriter writer = new StreamWriter(path))
        {
            xs.Serialize(writer, details);
        }
    }

    public static void DeSerialize(out ProjectSettings details, string path)
    {
        XmlSerializer xs = new XmlSerializer(typeof(ProjectSettings));
        using (TextReader reader = new StreamReader(path))
        using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { XmlResolver = null }))
        {
            details = (ProjectSettings)xs.Deserialize(xmlReader);
        }
    }
}
