/*
 * Saves and loads a project as one UTF-8 JSON object: projectData comes from
 * ProjectSettingsController, and filterData maps each added filter's name to its saved settings.
 * Loading applies the project settings first, then resets and reloads the filters, then runs the
 * project's post-load step, so that step sees the restored filters. A single instance is created
 * on the first access to sharedInstane.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class SaveFiltersManager {
    public static SaveFiltersManager sharedInstane
    {
        get
        {
            if (msSharedInstance == null)
            {
                msSharedInstance = new SaveFiltersManager();
                msSharedInstance.init();
            }
            return msSharedInstance;
        }
    }

    private void init()
    {
    }

    public void loadChangesFromFile(string pathToFile)
    {
        var data = File.ReadAllBytes(pathToFile);
        var json = Encoding.UTF8.GetString(data);
        ApplyReceivedChanges(json);
    }

    public void ApplyReceivedChanges(string json)
    {
        object obj = MiniJSON.Json.Deserialize(json);
        // The top-level JSON must be an object; any other shape fails this cast.
        var dict = (Dictionary<string, object>)obj;

        object projectData;

        // A missing key leaves projectData null, which also skips the post-load step below.
        if (dict.TryGetValue("projectData", out projectData)) {
            ProjectSettingsController.Instance.LoadFromObject(projectData);
        } else {
            ProjectSettingsController.Instance.Reset();
            Debug.LogError("Project settings not found");
        }

        // obj is reused here as the out variable that receives the filter data.
        if (dict.TryGetValue("filterData", out obj))
        {
            // Filters are reset only when the file has filter data. Otherwise the current filters
            // stay in place. The reset is not recorded as an undoable action.
            FilterPanelController.Instance.IsNeedAddAction = false;
            FilterPanelController.Instance.Reset();
            LoadFromObject(obj);
        }
        else {
            Debug.LogError("Filter settings not found");
        }

        // Runs only after the filters have been restored.
        if (projectData != null) {
            ProjectSettingsController.Instance.PostLoadFromObject(projectData);
        }
    }
    
    public void saveChangesToFile(string pathToFile) {
        var saveData = Encoding.UTF8.GetBytes(ProjectSettingsToJson());
        File.WriteAllBytes(pathToFile, saveData);
    }

    public string ProjectSettingsToJson() {
        Dictionary<string, object> project = new Dictionary<string, object>();

        // Without a ProjectSettingsController the file gets no projectData, and loading that file
        // later resets the project settings.
        if (ProjectSettingsController.Instance != null) {
            project["projectData"] = ProjectSettingsController.Instance.SaveToObject();
        }

        project["filterData"] = SaveImplementedFiltersToObject() ;

        string projectJson = MiniJSON.Json.Serialize(project);

        return projectJson;
    }

    public object SaveImplementedFiltersToObject() {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Only filters marked as added are saved, keyed by name; when two filters share a name,
        // the later one's settings are kept.
        List<FilterData> filterList = FilterDataContainer.sharedInstance.fullFilterList.FindAll(filter=> filter.isAdded);

        foreach (var item in filterList) {
            dict[item.name] = item.settings.SaveToObject();
        }

        return dict;
    }

    public void LoadFromObject(object obj) {
        Dictionary<string, object> dict = (Dictionary<string, object>)obj;

        // Walks the known filter list rather than the file, so saved names with no matching filter
        // are skipped without notice.
        List<FilterData> filterList = FilterDataContainer.sharedInstance.fullFilterList;
        FilterPanelController.Instance.IsNeedAddAction = false;
        foreach (var item in filterList) {
            object savedSettings;
            if (dict.TryGetValue(item.name, out savedSettings)) {
                FilterCell cell = FilterPanelController.Instance.GetCellWithFilter(item.name);
                item.settings.LoadFromObject(savedSettings);
                // A filter with no panel cell still gets its settings loaded; only the toggle and
                // the click are skipped.
                if (cell != null) {
                    cell.installedToggle.isOn = true;
                } else {
                    Debug.LogError("Not found cell in filter list for filter " + item.name);
                }

                if (cell != null) {
                    cell.onItemClick();
                }
            }
        }
        // Switched back on unconditionally, so action recording is on after any load even if it
        // was off before; an exception above leaves it off.
        FilterPanelController.Instance.IsNeedAddAction = true;
    }

    private static SaveFiltersManager msSharedInstance = null;

}
