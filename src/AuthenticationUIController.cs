/*
 * Connects the sign-in panel and the login and logout buttons to AuthenticationController and to
 * credentials stored by LocalAuthentication. Start hides both buttons and subscribes to the
 * controller's events. Half a second later it tries to sign in with stored credentials. A
 * successful reply saves the credentials and user info, loads packs and shows the logout button. A
 * failure, or no stored credentials, shows the login button instead.
 */
using System.Collections;
using System.Collections.Generic;
using API;
using UnityEngine;
using UnityEngine.UI;

public class AuthenticationUIController : MonoBehaviour
{
    [Header("Links")]
    public AuthenticationController AuthenticationController;
    public AuthenticationData UserAuthGO;
    public PacksController PacksController;

    [Header("Links")]
    public RectTransform AuthenticationPanel;

    [Header("Buttons")]
    public Button LoginBtn;
    public Button LogoutBtn;
    /// <summary>
    /// Keeps AuthOk and AuthError from being registered more than once, since registration runs
    /// from Start, from every Authenticate call and from each stored-credential test.
    /// </summary>
    bool _addAuthEvents = false;

    void Start()
    {
        LoginBtn.gameObject.SetActive(false);
        LogoutBtn.gameObject.SetActive(false);
        InitializeAuthenticateListeners();

        StartCoroutine(TestLocalAuthenticationAfterDelay(0.5f));
    }

    IEnumerator TestLocalAuthenticationAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        TestLocalAuthentication();
    }


    #region Authentication
    public void OpenAuthenticationPanel()
    {
        AuthenticationPanel.gameObject.SetActive(true);
    }

    public void HidelAuthenticationPanel()
    {
        AuthenticationPanel.gameObject.SetActive(false);
    }

    public void Authenticate()
    {
        // The listeners are ensured before the request so its reply is handled; the flag stops
        // this from adding duplicates.
        InitializeAuthenticateListeners();
        AuthenticationController.Authenticate();
    }

    private void InitializeAuthenticateListeners()
    {
        if (!_addAuthEvents)
        {
            AuthenticationController.AuthenticateEvent.AddListener(AuthOk);
            AuthenticationController.ErrorEvent.AddListener(AuthError);
            _addAuthEvents = true;
        }
    }

    private void CheckAuthentication()
    {
        // Stored credentials lead to an automatic sign-in attempt; otherwise the UI is put in the
        // logged-out state.
        if (LocalAuthentication.CheckLocalAuthentication())
        {
            TestLocalAuthentication();
        }
        else
        {
            LogoutSuccess();
        }
    }

    private void TestLocalAuthentication()
    {
        // Both the stored login and the stored password must be non-empty. They are copied into
        // the controller's input fields because the controller's Authenticate reads them from
        // there, and AuthOk later saves whatever those fields hold.
        if (!string.IsNullOrEmpty(LocalAuthentication.GetLocalAuthenticationLogin()) && !string.IsNullOrEmpty(LocalAuthentication.GetLocalAuthenticationPass()))
        {
            AuthenticationController.Login.text = LocalAuthentication.GetLocalAuthenticationLogin();
            AuthenticationController.Password.text = LocalAuthentication.GetLocalAuthenticationPass();
            AuthenticationController.Amember.isOn = LocalAuthentication.GetLocalAuthenticationAmember();
            Authenticate();
        }
        else
        {
            LogoutSuccess();
        }
        InitializeAuthenticateListeners();
    }

    void AuthOk(UserInfo userInfo)
    {
        Debug.Log("Save Login - " + AuthenticationController.Login.text);
        // The password is never written to the log, only a mask.
        Debug.Log("Save Pass - ********");
        Debug.Log("Save Amember - " + AuthenticationController.Amember.isOn);
        // The saved credentials come from the input fields, so a successful manual sign-in
        // replaces the stored ones.
        LocalAuthentication.SaveAuthenticationData(AuthenticationController.Login.text, AuthenticationController.Password.text, AuthenticationController.Amember.isOn);
        UserAuthGO.UserInfo = userInfo;
        // The packs are fetched with the token just stored, after a sign-in and the auto-login.
        PacksController.LoadPacks();
        LoginSuccess();
        HidelAuthenticationPanel();
    }

    void AuthError(RequestError error)
    {
        // A null error means the controller could not parse the reply and has already shown its
        // own dialog, so only the buttons are reset.
        if (error != null)
        {
            DialogBoxes.CallErrorBox("Authentication fail!", error.GetErrorMessages());
        }
        LogoutSuccess();
    }

    public void LoginSuccess()
    {
        LoginBtn.gameObject.SetActive(false);
        LogoutBtn.gameObject.SetActive(true);
    }

    public void LogoutSuccess()
    {
        LoginBtn.gameObject.SetActive(true);
        LogoutBtn.gameObject.SetActive(false);
    }

    #endregion

}
