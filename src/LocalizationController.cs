/*
 * Keeps a static registry of Text elements, each tagged with a section and a key, and fills them
 * from a JSON language file. Start makes sure a Language folder exists under Application.dataPath,
 * fills the dropdown and, at the end of the first frame, selects the saved language index.
 * ChooseLanguage saves that index, parses the matching file into the static ROOT and rewrites
 * every registered Text. Because the registry and ROOT are static, they are shared by every
 * controller instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationController : MonoBehaviour
{
    private string PATH_TO_LANGUAGE_DIRECTORY;
    private static JSONNode ROOT;

    public static List<LocalObject> LocalObjects = new List<LocalObject>();



	private string NAME_OF_LANGUAGE = "en-US";

    /// <summary>
    /// Parallel to LocalizationResourcesFiles: dropdown entry i shows LocalizationResourcesNames[i]
    /// and loads LocalizationResourcesFiles[i] plus .json.
    /// </summary>
    private string[] LocalizationResourcesNames = new[]
    {
        "English",
    };
    private string[] LocalizationResourcesFiles = new[]
    {
        "en-US",
    };

    public Dropdown LanguageDropdown;

    /// <summary>
    /// If the lookup throws, the text becomes an empty string.
    /// </summary>
    private static string GetLocalText(string section, string key)
    {
        try
        {
            return ROOT[section][key];
        }
        catch
        {
            return "";
        }
    }

    private void ParseJsonLanguage()
    {
        try
        {
            ROOT = JSON.Parse(File.ReadAllText(PATH_TO_LANGUAGE_DIRECTORY + "/" + NAME_OF_LANGUAGE + ".json"));
        }
        catch (Exception e)
        {
            // Wraps any read or parse failure; creating the wrapper also shows the warning dialog.
            throw new LanguageParseException(e.Message, e);
        }
    }

    private void LoadChoisesToDropdown()
    {
        LanguageDropdown.AddOptions(new List<string>(LocalizationResourcesNames));
    }

    private void ChangeLanguage()
    {
        foreach(var element in LocalObjects)
        {
            element.Text.text = GetLocalText(element.Section, element.Key);
        }
    }

    /// <summary>
    /// Waiting until the end of the frame lets other components' Start methods in the same frame
    /// register their Text first.
    /// </summary>
    private IEnumerator InNextFrame()
    {
        yield return new WaitForEndOfFrame();
        int language_number=PlayerPrefs.GetInt("NUMBER_OF_LANGUAGE", 0);
        // Assigning the value the dropdown already holds does not raise onValueChanged, so in that
        // case the language is chosen directly. Otherwise the assignment below raises the event.
        if (LanguageDropdown.value == language_number) ChooseLanguage(language_number);
        LanguageDropdown.value = language_number;
    }

    public static void AddElement(LocalObject lo)
    {
        // LocalObject does not override Equals, so Contains compares references and filters out
        // only the same instance, not a second object with the same section and key.
        if (!LocalObjects.Contains(lo))
        {
            LocalObjects.Add(lo);
        }
    }

    // Use this for initialization
    void Start ()
	{
	    PATH_TO_LANGUAGE_DIRECTORY = Application.dataPath + "/Language";
	    if (!Directory.Exists(PATH_TO_LANGUAGE_DIRECTORY))
	    {
	        Directory.CreateDirectory(PATH_TO_LANGUAGE_DIRECTORY);
	    }
        Debug.Log("Number is "+LocalObjects.Count);
        LoadChoisesToDropdown();
        StartCoroutine(InNextFrame());
    }

    public void ChooseLanguage(int value)
    {
        // The value indexes LocalizationResourcesFiles, so it must lie inside that array.
        NAME_OF_LANGUAGE = LocalizationResourcesFiles[value];
        PlayerPrefs.SetInt("NUMBER_OF_LANGUAGE",value);
        ParseJsonLanguage();
        ChangeLanguage();
    }
}

public class LocalObject
{
    public string Section;
    public string Key;
    public Text Text;

    public LocalObject(string section, string key, Text text)
    {
        Section = section;
        Key = key;
        Text = text;
    }
}
