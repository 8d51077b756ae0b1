/*
 * Drives the FirstScene licence gate through its windows and popups, and asserts what each path
 * shows, stores or quits on. In the constructor, each test clears the licence info and makes this
 * class's own servers the active ones. Start loads the scene and settles it. StoreLicense writes a
 * saved licence and a validation day so that the scene takes its stored-licence path. Tests that
 * call Servers.Unreachable expect the outcome to come from that stored data alone. The deactivate
 * test switches back to the class servers partway through.
 */
using System;
using UnityEngine;
using Xunit;
using ZalroTor.Utils;

// J1, J2 (FirstScene): the licence gate. The licensing stand-in refuses every key.
public class GateTests : Fresh, IClassFixture<Servers>
{
    readonly Servers m_Servers;

    public GateTests(Servers servers)
    {
        m_Servers = servers;
        // The base Fresh constructor runs first and has already called Use on the shared servers,
        // so this call makes the class fixture the active one for the test.
        servers.Use();
        Scenes.SceneList.Register();
        ZalroTor.License.LicenseInfo.ClearLicenseInfo();
    }

    static void Start()
    {
        EngineLoop.LoadScene("FirstScene");
        Ui.Settle();
    }

    [Fact]
    public void AgreementThenKeyIsRefusedWithTryAgainOrQuit()
    {
        Start();
        Assert.Contains("License Agreement", Ui.Text("Canvas/Agreement/Title"));
        Assert.False(Ui.Find("Canvas/Agreement/Next").GetComponent<UnityEngine.UI.Button>().IsInteractable());
        Ui.Find("Canvas/Agreement/Agree").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        Ui.Click("Canvas/Agreement/Next");
        Assert.False(Ui.Shown("Canvas/Agreement"));
        Ui.Type("Canvas/LicenseKey/Key", "AAAA-BBBB");
        Ui.Click("Canvas/LicenseKey/Next");
        Assert.Equal("License key not found", Ui.Text("Canvas/DialogPopup(Clone)/Message"));
        Assert.Equal("Try Again", Ui.Text("Canvas/DialogPopup(Clone)/FirstButton/Text"));
        Ui.Click("Canvas/DialogPopup(Clone)/FirstButton");
        Assert.True(Ui.Shown("Canvas/LicenseKey"));
        Assert.False(Ui.Shown("Canvas/DialogPopup(Clone)"));
        Assert.False(Ui.Shown("Canvas/ProjectType"));

        // A reset and a second Start act as a new launch: the agreement is not asked for again,
        // and Next with an empty key gives a different message. The second button on that popup
        // quits.
        EngineLoop.Reset();
        Start();
        Assert.False(Ui.Shown("Canvas/Agreement"));
        Ui.Click("Canvas/LicenseKey/Next");
        Assert.Equal("License key is empty", Ui.Text("Canvas/DialogPopup(Clone)/Message"));
        Ui.Click("Canvas/DialogPopup(Clone)/SecondButton");
        Assert.True(EngineLoop.HasQuit);
    }

    [Fact]
    public void CancelOnTheKeyWindowQuits()
    {
        // With this pref at 1, the test goes straight to the key window without passing the
        // agreement.
        PlayerPrefs.SetInt("NegotioationStatus", 1);
        Start();
        Ui.Click("Canvas/LicenseKey/Cancel");
        Assert.True(EngineLoop.HasQuit);
    }

    /// <summary>
    /// LastCheck is stored as ticks lastCheckDaysAgo days before now, so a negative value puts it
    /// in the future. The hardware id is this device's own, and the validation day is a Unix
    /// timestamp string.
    /// </summary>
    static void StoreLicense(string expires, double lastCheckDaysAgo, double validatedDaysAgo)
    {
        PlayerPrefs.SetInt("NegotioationStatus", 1);
        ZalroTor.License.LicenseMigrationController.SaveLicenseData(new ZalroTor.License.LicenseData
        {
            License = 1, LicenseKey = "STORED-KEY", HardwareId = SystemInfo.deviceUniqueIdentifier, SchemeId = "3",
            ExpiresDate = expires, LastCheck = DateTime.UtcNow.AddDays(-lastCheckDaysAgo).Ticks, ActivationCode = ""
        });
        PlayerPrefs.SetString("FVSL_DayOfValidation", TimeUtils.DateTimeToUnixTimestamp(DateTime.UtcNow.AddDays(-validatedDaysAgo)).ToString());
    }

    /// <summary>
    /// Only the first case has a future ISO expiry, a recent check and a recent validation, and it
    /// opens the project types. The others show, in order: expiry passed, expiry in another date
    /// format, validation 8 days old, and a last check a day in the future.
    /// </summary>
    [Theory]
    [InlineData("2099-01-01 00:00:00", 1, 2, null)]
    [InlineData("2000-01-01 00:00:00", 1, 2, "Your License Has Expired")]
    [InlineData("01/01/2099", 1, 2, "License")]
    [InlineData("2099-01-01 00:00:00", 1, 8, "License Checking")]
    [InlineData("2099-01-01 00:00:00", -1, 2, "Warning")]
    public void StoredLicenseOfflineFallsBackToTheStoredData(string expires, double lastCheckDaysAgo, double validatedDaysAgo, string popupTitle)
    {
        Servers.Unreachable();
        StoreLicense(expires, lastCheckDaysAgo, validatedDaysAgo);
        Start();
        if (popupTitle == null)
        {
            Assert.Equal(1, ZalroTor.License.LicenseMigrationController.SingletonData().License);
            EngineLoop.RegisterScene("Advanced", () => new GameObject("AdvancedEditor"));
            Ui.Click("Canvas/ProjectType/Advanced");
            Assert.Equal("Advanced", EngineLoop.ActiveScene);
            Assert.NotNull(GameObject.Find("AdvancedEditor"));
            return;
        }
        // Which popup prefab appears depends on the case, so whichever is shown is the one read.
        var popup = Ui.Shown("Canvas/DialogPopup(Clone)") ? "Canvas/DialogPopup(Clone)" : "Canvas/MessagePopup(Clone)";
        Assert.Equal(popupTitle, Ui.Text(popup + "/Title"));
        Assert.False(Ui.Shown("Canvas/ProjectType"));
        // Only the expired case empties the stored key; the other popups leave it as stored.
        Assert.Equal(popupTitle == "Your License Has Expired", ZalroTor.License.LicenseMigrationController.SingletonData().LicenseKey == "");
    }

    [Fact]
    public void StoredKeyRefusedOnlineIsCleared()
    {
        // The class servers are reachable here and refuse every key, so the stored key is checked
        // online, refused and cleared.
        StoreLicense("2099-01-01 00:00:00", 1, 2);
        Start();
        Assert.Equal("License key not found", Ui.Text("Canvas/DialogPopup(Clone)/Message"));
        Assert.Equal("", ZalroTor.License.LicenseMigrationController.SingletonData().LicenseKey);
    }

    [Fact]
    public void DeactivateSendsTheStoredKeyAndHandlesTheReply()
    {
        Servers.Unreachable();
        StoreLicense("2099-01-01 00:00:00", 1, 2);
        Start();
        // The first OK confirms the deactivation; with no server reachable, the reply asks to
        // repeat later and the key stays stored.
        Ui.Click("Canvas/Deactivate");
        Ui.Click("Canvas/MessagePopup(Clone)/OkButton");
        Assert.Equal("Please repeat the operation later.", Ui.Text("Canvas/MessagePopup(Clone)/Message"));
        Assert.Equal("STORED-KEY", ZalroTor.License.LicenseMigrationController.SingletonData().LicenseKey);
        Ui.Click("Canvas/MessagePopup(Clone)/OkButton");

        m_Servers.Use();
        Ui.Click("Canvas/Deactivate");
        Ui.Click("Canvas/MessagePopup(Clone)/OkButton");
        Assert.Equal("", ZalroTor.License.LicenseMigrationController.SingletonData().LicenseKey);
        Assert.True(Ui.Shown("Canvas/LicenseKey"));

        // With no key left, Deactivate opens no confirmation.
        Ui.Click("Canvas/Deactivate");
        Assert.False(Ui.Shown("Canvas/MessagePopup(Clone)"));
    }
}
