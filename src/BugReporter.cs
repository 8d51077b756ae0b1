/*
 * Lets a player send a bug report by email from an in-game panel. Opening the panel replaces a
 * screenshot and a text file of system details in the persistent data folder, prefills the subject
 * with the OS name, clears the message and shows the panel. Sending needs both text fields filled;
 * it builds an SMTP message over TLS, attaches each file whose toggle is on, and either closes the
 * panel or shows an error. The two file paths are set in Start, so the panel must not be opened
 * before Start has run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class BugReporter : MonoBehaviour {
    void Start()
    {
        // Both paths are read by OpenBugReporter, SendBugReport and CreateInformation; they stay
        // null until this runs.
        _ScreenshotLocation = Application.persistentDataPath + "/bug-screenshot.png";
        _CharacteristicsLocation = Application.persistentDataPath + "/bug-characteristics.txt";
    }

    /// <summary>
    /// Root of the panel; opening and closing only toggle its active state.
    /// </summary>
    public GameObject GameObject;

    public Text ErrorTextField;

    public InputField SubjectField;
    public InputField MessageField;

    public Toggle SendScreenshotToggle;

    public Toggle SendCharacteristicsToggle;

    private string _ScreenshotLocation;
    private string _CharacteristicsLocation;

    public void OpenBugReporter()
    {
        ErrorTextField.text = "";

        // Removes the previous report's screenshot so the attachment comes from this opening.
        if (File.Exists(_ScreenshotLocation))
        {
            File.Delete(_ScreenshotLocation);
        }
        Application.CaptureScreenshot(_ScreenshotLocation);

        if (File.Exists(_CharacteristicsLocation))
        {
            File.Delete(_CharacteristicsLocation);
        }
        // Writes a fresh details file in place of the one just deleted.
        CreateInformation();

        SubjectField.text = "Bug Report - " + SystemInfo.operatingSystem;
        MessageField.text = "";

        GameObject.SetActive(true);
    }

    public void CloseBugReporter()
    {
        GameObject.SetActive(false);
    }

    public void SendBugReport()
    {
        ErrorTextField.text = "";

        // Only empty strings are rejected, so whitespace-only text passes this check.
        if (SubjectField.text != "" && MessageField.text != "")
        {
            SmtpClient client = new SmtpClient();
            client.Host = "smtp.sendgrid.net";
            client.Port = 587;
            client.EnableSsl = true;
            client.DeliveryMethod = SmtpDeliveryMethod.Network;

            client.UseDefaultCredentials = false;
            client.Credentials = new NetworkCredential("<SMTP_USERNAME>", "<SMTP_PASSWORD>");

            MailMessage email = new MailMessage();
            email.From = new MailAddress("support@mailer.example");

            email.Subject = "ClipDramatizer Bug Report";
            email.IsBodyHtml = false;
            // The mail subject is fixed, so the user's subject is carried at the top of the body,
            // followed by blank lines and the message.
            email.Body = SubjectField.text + "\n\n\n" + MessageField.text;
            email.To.Add("crash-reports@mailer.example");

            if (SendScreenshotToggle.isOn)
            {
                Attachment screenshotAttachment = new Attachment(_ScreenshotLocation, MediaTypeNames.Application.Octet);
                ContentDisposition dispositionScreenshot = screenshotAttachment.ContentDisposition;
                dispositionScreenshot.CreationDate = File.GetCreationTime(_ScreenshotLocation);
                dispositionScreenshot.ModificationDate = File.GetLastWriteTime(_ScreenshotLocation);
                dispositionScreenshot.ReadDate = File.GetLastAccessTime(_ScreenshotLocation);
                dispositionScreenshot.FileName = Path.GetFileName(_ScreenshotLocation);
                // Size is taken from the file's current length on disk.
                dispositionScreenshot.Size = new FileInfo(_ScreenshotLocation).Length;
                dispositionScreenshot.DispositionType = DispositionTypeNames.Attachment;
                email.Attachments.Add(screenshotAttachment);
            }

            if (SendCharacteristicsToggle.isOn)
            {
                Attachment characteristicsAttachment = new Attachment(_CharacteristicsLocation, MediaTypeNames.Application.Octet);
                ContentDisposition dispositionCharacteristics = characteristicsAttachment.ContentDisposition;
                dispositionCharacteristics.CreationDate = File.GetCreationTime(_CharacteristicsLocation);
                dispositionCharacteristics.ModificationDate = File.GetLastWriteTime(_CharacteristicsLocation);
                dispositionCharacteristics.ReadDate = File.GetLastAccessTime(_CharacteristicsLocation);
                dispositionCharacteristics.FileName = Path.GetFileName(_CharacteristicsLocation);
                dispositionCharacteristics.Size = new FileInfo(_CharacteristicsLocation).Length;
                dispositionCharacteristics.DispositionType = DispositionTypeNames.Attachment;
                email.Attachments.Add(characteristicsAttachment);
            }

            // ServicePointManager is static, so this callback applies to every later TLS
            // connection in the process, not just this client; it must be set before Send.
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

            try
            {
                client.Send(email);
                // The panel closes only when Send returns without throwing; on failure the typed
                // text stays in place so the user can try again.
                CloseBugReporter();
            }
            catch(Exception ex)
            {
                Debug.LogException(ex);
                ErrorTextField.text = "Something wrong while sending email!";
            }
            finally
            {
                // Closes the attachments' files, so the next opening can delete them.
                email.Dispose();
            }

        }
        else
        {
            ErrorTextField.text = "Please enter both subject and message!";
        }
    }

    public static bool ValidateServerCertificate(
     object sender,
     X509Certificate certificate,
     X509Chain chain,
     SslPolicyErrors sslPolicyErrors)
    {
        // Accepts a certificate only when the TLS stack reported no policy errors at all.
        return sslPolicyErrors == SslPolicyErrors.None;
    }

    private void CreateInformation()
    {
        // The list holds a single string with embedded newlines; WriteAllLines writes it and adds
        // one more line break at the end.
        List<string> contents = new List<string>();
        StringBuilder buffer = new StringBuilder(string.Empty);
        buffer.AppendFormat("Operation System:  {0}\n", Environment.OSVersion);
        buffer.AppendFormat("ProcessorCount:  {0}\n", Environment.ProcessorCount);
        buffer.AppendFormat("SystemDirectory:  {0}\n", Environment.GetFolderPath(Environment.SpecialFolder.System));
        buffer.AppendFormat("UserDomainName:  {0}\n", Environment.UserDomainName);
        buffer.AppendFormat("UserName: {0}\n", Environment.UserName);
        contents.Add(buffer.ToString());

        // WriteAllLines creates the file or overwrites any existing one.
        File.WriteAllLines(_CharacteristicsLocation, contents.ToArray());
    }

}
