/*
 * Sends a license key and this device's hardware id as a form POST to a remote licensing service
 * to activate, check or deactivate the license. Each request is a coroutine that waits for the WWW
 * request and then reports back through callbacks. A reply counts as success only when its code
 * and message both read "ok" in any letter case and its scheme id is SCHEME_ID_STD or
 * SCHEME_ID_PRO. On success the license is stored through LicenseInfo.SetLicense and okAction
 * runs. A NullReferenceException while reading the reply is caught and shown in an error dialog.
 */
using System.Collections;
using UnityEngine;

public class LicenseController : MonoBehaviour {

    /// <summary>
    /// Parameterless callback that each request calls on success.
    /// </summary>
    public delegate void Action();
    /// <summary>
    /// Callback that receives the server's message or the network error text.
    /// </summary>
    public delegate void MessageAction(string message);

    private const string ACTIVATE_URL = "https://licensing.example/in/softsale/api/activate";
    private const string CHECK_URL = "https://licensing.example/in/softsale/api/check-activation";
    private const string DEACTIVATE_URL = "https://licensing.example/in/softsale/api/deactivate";

    /// <summary>
    /// Only these two scheme ids are accepted as valid; LicenseInfo.isPro compares the stored
    /// scheme id with SCHEME_ID_PRO.
    /// </summary>
    public const string SCHEME_ID_STD = "41";
    public const string SCHEME_ID_PRO = "42";

    void Start()
    {
        GameController.RestoreApplicationFramerate();
    }

    /// <summary>
    /// Must run as a coroutine because it yields on the WWW request; the caller gets its result
    /// only through okAction or errAction.
    /// </summary>
    public IEnumerator ActivateRequest(string licenseKey, Action okAction, MessageAction errAction)
    {
        WWWForm form = new WWWForm();
        form.AddField("key", licenseKey);
        // The same GetUniqueId value is stored by SetLicense, so the id sent here matches the
        // stored record.
        form.AddField("request[hardware-id]", LicenseInfo.GetUniqueId());
        WWW www = new WWW(ACTIVATE_URL, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("WWW OK!");
            Debug.Log("Response - " + www.text);
            try
            {
                // If Code, Message or SchemeId is null, the checks below throw
                // NullReferenceException, which the catch turns into a dialog.
                Response response = new Response(www.text);

                // "OK" and "Ok" pass as well. An ok reply with any other scheme id still falls
                // through to errAction, which then gets the text "ok".
                if (response.Code.ToLower().Equals("ok") && response.Message.ToLower().Equals("ok"))
                {
                    if (response.SchemeId.Equals(SCHEME_ID_STD) || response.SchemeId.Equals(SCHEME_ID_PRO))
                    {
                        LicenseInfo.SetLicense(licenseKey, response);
                        okAction();
                        // Ends the coroutine so the error path below does not run after a success.
                        yield break;
                    }
                }
                Debug.Log("Error on activation " + response.Message);
                errAction(response.Message);
            }
            catch (System.NullReferenceException error)
            {
                DialogBoxes.CallErrorBox("Wrong response data!", "Try activate license again. \n" + error.Message);
                Debug.Log("Activation response error " + error.Message);
            }
        }
        else
        {
            Debug.Log("WWW license Error " + www.error);
            // On a connection failure the user sees a dialog and errAction is also called.
            DialogBoxes.CallErrorBox("Conection error!", www.error);
            errAction(www.error);
        }



    }

    /// <summary>
    /// Unlike activation, a rejected reply wipes the stored license. A network failure goes to
    /// connectionError and leaves the stored license untouched.
    /// </summary>
    public IEnumerator CheckRequest(string licenseKey, Action okAction, MessageAction errAction, MessageAction connectionError)
    {
        WWWForm form = new WWWForm();
        form.AddField("key", licenseKey);
        form.AddField("request[hardware-id]", LicenseInfo.GetUniqueId());
        WWW www = new WWW(CHECK_URL, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("WWW OK!");
            Debug.Log("Response - " + www.text);
            try
            {
                Response response = new Response(www.text);

                if (response.Code.ToLower().Equals("ok") && response.Message.ToLower().Equals("ok"))
                {
                    if (response.SchemeId.Equals(SCHEME_ID_STD) || response.SchemeId.Equals(SCHEME_ID_PRO))
                    {
                        LicenseInfo.SetLicense(licenseKey, response);
                        okAction();
                        yield break;
                    }
                }
                Debug.Log("Error on license check " + response.Message);
                // Clearing comes before errAction, so the callback already sees an empty license
                // record.
                LicenseInfo.ClearLicenseInfo();
                errAction(response.Message);

            }
            catch (System.NullReferenceException error)
            {
                DialogBoxes.CallErrorBox("Wrong response data!", "Try activate license again.\n" + error.Message);
                Debug.Log("Activation response error " + error.Message);
            }
        }
        else
        {
            Debug.Log("WWW license Error " + www.error);
            // No dialog is shown here; connectionError decides how to present the failure.
            connectionError(www.error);
        }
    }

    /// <summary>
    /// Uses the same success test as the other requests: an accepted reply stores the key again
    /// through SetLicense, and a rejected one clears the record.
    /// </summary>
    public IEnumerator DeactivateRequest(string licenseKey, Action okAction, MessageAction errAction)
    {
        WWWForm form = new WWWForm();
        form.AddField("key", licenseKey);
        form.AddField("request[hardware-id]", LicenseInfo.GetUniqueId());
        WWW www = new WWW(DEACTIVATE_URL, form);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Response - " + www.text);
            try
            {
                Response response = new Response(www.text);

                if (response.Code.ToLower().Equals("ok") && response.Message.ToLower().Equals("ok"))
                {
                    if (response.SchemeId.Equals(SCHEME_ID_STD) || response.SchemeId.Equals(SCHEME_ID_PRO))
                    {
                        LicenseInfo.SetLicense(licenseKey, response);
                        okAction();
                        yield break;
                    }
                }
                Debug.Log("Error on deactivation license " + response.Message);
                LicenseInfo.ClearLicenseInfo();
                errAction(response.Message);

            }
            catch (System.NullReferenceException error)
            {
                DialogBoxes.CallErrorBox("Wrong response data!", "Try deactivate license again.\n" + error.Message);
                Debug.Log("Deactivation response error " + error.Message);
            }
        }
        else
        {
            Debug.Log("WWW deactivation Error " + www.error);

            // A network failure goes straight to errAction with no dialog, and the stored record
            // is not changed.
            errAction(www.error);
        }
    }

}
