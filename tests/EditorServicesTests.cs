/*
 * Covers the editor's side services from the Advanced scene: language text, kept preferences, save
 * notifications, the bug report mail, the crash report, screenshots, the training link, the window
 * and license deactivation. One Servers fixture is shared by every test in the class, and each
 * test's constructor calls its Use. Several tests steer the program through the environment:
 * UNITY_DATA_PATH points at a copied data folder, UNITY_HOST_MAP sends the mail host to the
 * fixture's port, and PATH puts the stubs/Browser folder first.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J2 (the editor's two entries), J21 language, J22 preferences, J23 notifications (of a save), J27 bug report,
// J28 crash report, J29 screenshot, J30 web link, J31 window, through the Advanced scene.
public class EditorServicesTests : Fresh, IClassFixture<Servers>
{
    readonly Servers m_Servers;

    public EditorServicesTests(Servers servers)
    {
        m_Servers = servers;
        servers.Use();
    }

    static void Choose(string path, int index) { Ui.Find(path).GetComponent<Dropdown>().value = index; Ui.Settle(); }

    [Fact]
    public void ShownTextsComeFromTheLanguageFile()
    {
        var data = Path.Combine(Folder, "Data");
        // Copies the Data folder beside the test binaries into Folder/Data, keeping relative
        // paths, so the language file can be edited without touching the original.
        foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data"), "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "Data"), file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        var language = Path.Combine(data, "Language", "en-US.json");
        // Only the en-US text of the bug report entry is changed, so seeing the new text on the
        // top bar shows that the label is read from this file.
        File.WriteAllText(language, File.ReadAllText(language).Replace("\"Report a bug\"", "\"Tell us of a fault\""));
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        try
        {
            EditorParts.Build();
            Assert.Equal("Tell us of a fault", Ui.Text("Canvas/TopBar/ReportBug/Text"));
            Assert.Equal(new[] { "English" }, Ui.Find("Canvas/EditorSettings/Panel/Language").GetComponent<Dropdown>().options.Select(o => o.text));
        }
        finally { Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null); }
    }

    [Fact]
    public void QualityAndLoopPreviewAreKeptAcrossARestart()
    {
        EditorParts.Build();
        Assert.False(Ui.Shown("Canvas/EditorSettings/Panel"));
        Ui.Click("Canvas/TopBar/Settings");
        Choose("Canvas/EditorSettings/Panel/Quality", 2);
        // LoopPreview is switched once from its initial state; after the restart it must read off,
        // both on the toggle and in CameraController.
        EditorParts.Switch("Canvas/EditorSettings/Panel/LoopPreview");
        Ui.Click("Canvas/EditorSettings/Panel/Close");
        Assert.False(Ui.Shown("Canvas/EditorSettings/Panel"));

        // EngineLoop.Reset followed by a new Build stands for a restart, so only what the editor
        // persisted can bring Quality index 2 back as Medium Quality.
        EngineLoop.Reset();
        EditorParts.Build();
        Assert.Equal("Medium Quality", Ui.Find("Canvas/EditorSettings/Panel/Quality/Caption").GetComponent<Text>().text);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.False(Ui.Find("Canvas/EditorSettings/Panel/LoopPreview").GetComponent<Toggle>().isOn);
        Assert.False(CameraController.Instance.LoopPreview);
    }

    [Fact]
    public void SaveLightsTheUnreadMarkAndOpeningTheListClearsIt()
    {
        EditorParts.Build();
        OpenFileDialog.Input = new StringReader(Path.Combine(Folder, "project") + "\n");
        Ui.Click("Canvas/TopBar/Save");
        Assert.True(Ui.Shown("Canvas/Notifications/Unread"));

        Ui.Click("Canvas/TopBar/Notifications");
        Assert.False(Ui.Shown("Canvas/Notifications/Unread"));
        Assert.Equal("Save", Ui.Text("Canvas/Notifications/Layout/List/Content/Notification(Clone)/Title"));
    }

    // The trusted certificates are read by the native TLS library, from the process's own environment.
    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    [Fact]
    public void BugReportReachesTheMailServerWithItsAttachments()
    {
        // Appends a mapping of the mail host to the fixture's port after the existing
        // UNITY_HOST_MAP entries.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", Environment.GetEnvironmentVariable("UNITY_HOST_MAP") + ",smtp.sendgrid.net=127.0.0.1:" + m_Servers.Port);
        var mailbox = Environment.GetEnvironmentVariable("SMTP_MAILBOX") ?? Path.Combine(Path.GetTempPath(), "smtp-mailbox");
        // On Unix, Environment.SetEnvironmentVariable changes only .NET's copy of the environment,
        // so libc setenv is needed to make SSL_CERT_FILE visible to native code.
        setenv("SSL_CERT_FILE", Path.Combine(mailbox, "cert.pem"), 1);
        EditorParts.Build();
        Ui.Click("Canvas/TopBar/ReportBug");
        Ui.Click("Canvas/BugReporter/Panel/Send");
        Assert.Equal("Please enter both subject and message!", Ui.Text("Canvas/BugReporter/Panel/Error"));

        var message = Guid.NewGuid().ToString("N");
        Ui.Type("Canvas/BugReporter/Panel/Message", message);
        Ui.Click("Canvas/BugReporter/Panel/Send");
        Assert.False(Ui.Shown("Canvas/BugReporter/Panel"));
        // Removing quoted-printable soft line breaks (=CRLF) rejoins a GUID that the mail encoder
        // may have wrapped; Single requires exactly one mail in the mailbox to carry it.
        var mail = Directory.GetFiles(mailbox, "*.eml").Select(File.ReadAllText).Single(m => m.Replace("=\r\n", "").Contains(message));
        Assert.Contains("filename=bug-screenshot.png", mail);
        Assert.Contains("filename=bug-characteristics.txt", mail);
        // The attachments' files are not left open.
        Assert.DoesNotContain(new DirectoryInfo("/proc/self/fd").GetFiles().Select(fd => fd.LinkTarget), target => target != null && target.StartsWith(Path.Combine(Folder, "bug-")));
    }

    [Fact]
    public void ExceptionWritesTheReportStartsTheReporterAndRestartsTheScene()
    {
        EditorParts.Build();
        var bar = Ui.Find("Canvas/TopBar");
        Debug.LogException(new InvalidOperationException("broken"));
        Assert.Equal("Exception occured!", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
        Ui.Settle();
        // Unity's overloaded == is true for a destroyed object, while Assert.Null would see the
        // still-live C# reference; true here means the scene was rebuilt.
        Assert.True(bar == null);
        Assert.True(Ui.Shown("Canvas/TopBar"));
        Assert.False(Ui.Shown("Canvas/MessagePopup(Clone)"));

        var crash = Path.Combine(Folder, "CrashReporter");
        Assert.Contains("InvalidOperationException: broken", File.ReadAllText(Path.Combine(crash, "data", "crash_report.xml")));
        Assert.True(File.Exists(Path.Combine(crash, "data", "screenshot.png")));
        Assert.True(File.Exists(Path.Combine(crash, "data", "output_log.txt")));
        var started = Path.Combine(crash, "started.txt");
        // Polls up to 100 × 50 ms, about 5 seconds, for the reporter to write started.txt.
        for (int i = 0; i < 100 && !File.Exists(started); i++) System.Threading.Thread.Sleep(50);
        Assert.True(File.Exists(started));
    }

    [Fact]
    public void SnapshotWritesAPng()
    {
        EditorParts.Build();
        Ui.Click("Canvas/TopBar/Snapshot");
        var png = Assert.Single(Directory.GetFiles(Path.Combine(Folder, "screenshots"), "screen_1366x768_*.png"));
        var bytes = File.ReadAllBytes(png);
        // A PNG's IHDR width is the big-endian integer at bytes 16 to 19, after the 8-byte
        // signature, the 4-byte chunk length and the 4-byte IHDR type.
        Assert.Equal(1366, bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19]);
    }

    [Fact]
    public void TrainingLinkReachesTheBrowser()
    {
        var log = Path.Combine(Folder, "browser.log");
        var path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("BROWSER_LOG", log);
        // Puts the stubs/Browser folder, four levels above the test binaries, first on PATH, so
        // opening the link runs what is there, and the file named by BROWSER_LOG is expected to
        // receive the link.
        Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/Browser")) + ":" + path);
        try
        {
            EditorParts.Build();
            Ui.Click("Canvas/TopBar/Training");
            // Waits up to about 5 seconds for a non-empty log, because the browser runs outside
            // this process.
            for (int i = 0; i < 100 && !(File.Exists(log) && new FileInfo(log).Length > 0); i++) System.Threading.Thread.Sleep(50);
            Assert.Equal("https://training.example/\n", File.ReadAllText(log));
        }
        finally { Environment.SetEnvironmentVariable("PATH", path); Environment.SetEnvironmentVariable("BROWSER_LOG", null); }
    }

    [Fact]
    public void WindowTitleIsTheProductAndVersionFullScreenTakesTheDisplaysResolution()
    {
        EditorParts.Build();
        Assert.Equal("Logo Animator v1.001", WindowTitle.Title);

        // Full screen takes the display's resolution; leaving it keeps the window's size.
        EngineLoop.SetWindow(1000, 600, true);
        Ui.Settle();
        // The requested 1000x600 is ignored in full screen, which reports 1920x1080 instead.
        Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
        EngineLoop.SetWindow(1280, 720, false);
        Ui.Settle();
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    // The server refuses the stored key: the top bar's entry clears it and goes to FirstScene, the
    // editor settings' entry (without saving) clears it and says so.
    [Fact]
    public void DeactivationEntriesSendTheStoredKeyAndHandleTheRefusal()
    {
        EditorParts.Build();
        StoreLicense();
        Ui.Click("Canvas/TopBar/DeactivateLicense");
        Ui.Click("Canvas/DialogPopup(Clone)/FirstButton");
        Assert.Equal("", ZalroTor.License.LicenseMigrationController.SingletonData().LicenseKey);
        Assert.Equal("FirstScene", EngineLoop.ActiveScene);

        EditorParts.Build();
        StoreLicense();
        Ui.Click("Canvas/TopBar/Settings");
        Ui.Click("Canvas/EditorSettings/Panel/DeactivateLicense");
        Ui.Click("Canvas/DialogPopup(Clone)/SecondButton");
        Assert.Equal("Deactivation license error!", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
        Assert.Equal("", ZalroTor.License.LicenseMigrationController.SingletonData().LicenseKey);
    }

    static void StoreLicense()
    {
        // HardwareId is this machine's deviceUniqueIdentifier, so the stored key matches the
        // current hardware; LastCheck is the current UTC time in ticks.
        ZalroTor.License.LicenseMigrationController.SaveLicenseData(new ZalroTor.License.LicenseData
        {
            License = 1, LicenseKey = "STORED-KEY", HardwareId = SystemInfo.deviceUniqueIdentifier, SchemeId = "3",
            ExpiresDate = "2099-01-01 00:00:00", LastCheck = DateTime.UtcNow.Ticks, ActivationCode = ""
        });
    }
}
