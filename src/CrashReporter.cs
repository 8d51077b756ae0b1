/*
 * Keeps a running text log of every Unity log message and, when an exception is logged outside the
 * editor, writes a crash report and resets the scene. CaptureLog is hooked to
 * Application.logMessageReceived from Start until OnDestroy and prepends each message, so
 * debugText reads newest first. SomethingReallyBadHappened then prepends JSON snapshots of four
 * assigned objects, takes a screenshot, saves an XML report, and copies the player log into the
 * same data folder. It then starts the external reporter program, shows an error box and calls
 * ResetScene on the LogoutController of this GameObject.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public class CrashReporter : MonoBehaviour {

    public GameController GController;
    public MovieBackgroundHolder DefaultBackground;
    public MovieBackgroundHolder TransparentImageBackground;
    public MovieBackgroundHolder TransparentVideoBackground;

    private string debugText = "";

    string screenshotPath_WIN;
    string logsPath_WIN;
    string xmlPath_WIN;

    void Awake()
    {
        // All three report files share one folder, which SomethingReallyBadHappened creates from
        // the XML path.
        screenshotPath_WIN = Application.persistentDataPath + "/CrashReporter/data/screenshot.png";
        logsPath_WIN = Application.persistentDataPath + "/CrashReporter/data/output_log.txt";
        xmlPath_WIN = Application.persistentDataPath + "/CrashReporter/data/crash_report.xml";
    }

    // Use this for initialization
    void Start()
    {
        Application.logMessageReceived += CaptureLog;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= CaptureLog;
    }

    void CaptureLog(string condition, string stacktrace, LogType type)
    {
        debugText = "TYPE: " + type.ToString() + "; TIME: " + Time.realtimeSinceStartup.ToString() + "; CONDITION: " + condition + "\r\n STACKTRACE: " + stacktrace + "\r\n ------------------ \r\n" + debugText;

        if (type == LogType.Exception)
        {
            // In the editor an exception is only recorded in debugText and never produces a
            // report.
            if(!Application.isEditor)
            {
                SomethingReallyBadHappened(type.ToString());
            }
        }
    }

    void SomethingReallyBadHappened(string type)
    {
        // JsonUtility writes only the public and serialisable fields of each object.
        string gamecontrollerOut = JsonUtility.ToJson(GController, true);
        string defaultBackgroundOut = JsonUtility.ToJson(DefaultBackground, true);
        string transparentImageBackgroundOut = JsonUtility.ToJson(TransparentImageBackground, true);
        string transparentVideoBackgroundOut = JsonUtility.ToJson(TransparentVideoBackground, true);

        // Each section is prepended in turn. The final text therefore starts with a separator,
        // then the transparent video, transparent image, default background and game controller
        // snapshots, then the log entries newest first.
        debugText = "GAME_CONTROLLER: " + gamecontrollerOut + "\r\n ------------------ \r\n" + debugText;

        debugText = "DEFAULT_BACKGROUND: " + defaultBackgroundOut + "\r\n ------------------ \r\n" + debugText;

        debugText = "TRANSPARENT_IMAGE_BACKGROUND: " + transparentImageBackgroundOut + "\r\n ------------------ \r\n" + debugText;

        debugText = "TRANSPARENT_VIDEO_BACKGROUND: " + transparentVideoBackgroundOut + "\r\n ------------------ \r\n" + debugText;

        //Make it the first object in debugText for debugging purpose 
        debugText = "\r\n ------------------ \r\n" + debugText;

        Directory.CreateDirectory(Path.GetDirectoryName(xmlPath_WIN));
        // Because the previous screenshot is deleted first, any file found there afterwards comes
        // from this capture, which Unity writes at the end of the frame rather than during this
        // call.
        if (File.Exists(screenshotPath_WIN))
        {
            File.Delete(screenshotPath_WIN);
        }
        Application.CaptureScreenshot(screenshotPath_WIN, 1);

        XmlDocument report = new XmlDocument();
        XmlDeclaration xmldecl = report.CreateXmlDeclaration("1.0", "UTF-8", null);
        // DocumentElement is still null here, so the declaration becomes the first node. The
        // report element appended after it becomes the root.
        XmlElement root = report.DocumentElement;
        report.InsertBefore(xmldecl, root);
        XmlElement baseElement = report.CreateElement("report");
        // Skapa node med titeln som inre text
        XmlElement title = report.CreateElement("title");
        title.InnerText = type + " " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString();
        baseElement.AppendChild(title);
        XmlElement message = report.CreateElement("message");
        message.InnerText = debugText;
        baseElement.AppendChild(message);
        report.AppendChild(baseElement);
        report.Save(xmlPath_WIN);

        // File.Delete does nothing when the file is missing. File.Copy without overwrite needs the
        // target gone, hence the delete first.
        File.Delete(logsPath_WIN);
        File.Copy(Application.persistentDataPath + "/output_log.txt", logsPath_WIN);

        System.Diagnostics.Process.Start(Application.streamingAssetsPath + "/CrashReporter/ExplaindioCrashReporter.exe");
        DialogBoxes.CallErrorBox("Exception occured!", "Application will restart now. Please send crash report to our team.");

        GetComponent<LogoutController>().ResetScene();
    }
}
