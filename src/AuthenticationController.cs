/*
 * Sends a sign-in request built from UI input fields through a UserRequests component and turns
 * the reply into one of two UnityEvents. Awake attaches the requester, so neither Authenticate
 * overload works before it has run. The response callback sorts each reply into success, reported
 * error or unreadable reply. Each branch hides the loader, then fires AuthenticateEvent with the
 * user info, or ErrorEvent with the error or null.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using API;


public class AuthenticationController : MonoBehaviour
{
    [Header("Links")]
    public GameObject AuthenticationPanel;
    public GameObject Loader;
    public Toggle Amember;
    public InputField Login;
    public InputField Password;
    UserRequests _userRequester;

    [Header("Events")]
    [SerializeField]
    public userDataEvent AuthenticateEvent = new userDataEvent();
    [SerializeField]
    public requestErrorEvent ErrorEvent = new requestErrorEvent();

    private void Awake()
    {
        Initialization();
    }

    private void Initialization()
    {
        // The requester is created at runtime rather than linked in the inspector, and both
        // Authenticate overloads depend on it.
        _userRequester = gameObject.AddComponent<API.UserRequests>();
    }

    public void ShowAuthenticationPanel()
    {
        AuthenticationPanel.SetActive(true);
        Loader.SetActive(false);
    }

    public void HideAuthenticationPanel()
    {
        AuthenticationPanel.SetActive(false);
        Loader.SetActive(false);
    }

    public void Authenticate()
    {
        _userRequester.Authenticate(
            Amember.isOn,
            Login.text,
            Password.text,
            CheckAuthenticationResponse
            );
        // The loader is shown after the request call, and every response branch hides it again.
        Loader.SetActive(true);
    }

    /// <summary>
    /// Sends the same request without showing the loader, for callers that pass credentials in
    /// code.
    /// </summary>
    public void Authenticate(string login, string pass, bool amember)
    {
        _userRequester.Authenticate(
            amember,
            login,
            pass,
            CheckAuthenticationResponse
            );
    }

    public void CheckAuthenticationResponse(UserData data)
    {
        // A reply counts as success only when the status matches "Ok" exactly and user info is
        // present; an "Ok" status without user info falls through to the error checks.
        if (data.Status == "Ok" && data.UserInfo != null)
        {
            AuthenticationPassed(data);
        }
        else if (data.Error != null)
        {
            AuthenticationFailed(data);
        }
        else
        {
            // Neither success nor a server error: the dialog is raised here, and listeners get a
            // null error, which lets them tell this case apart.
            Loader.SetActive(false);
            DialogBoxes.CallErrorBox("Response parsing error", "Authentication response parsing failed. Try again.");
            AuthenticationFailed(null);
        }
    }

    public void AuthenticationFailed(UserData data)
    {
        Loader.SetActive(false);
        if (data != null)
        {
            ErrorEvent.Invoke(data.Error);
        }
        else
        {
            ErrorEvent.Invoke(null);
        }
    }

    public void AuthenticationPassed(UserData data)
    {
        Loader.SetActive(false);
        AuthenticateEvent.Invoke(data.UserInfo);
    }

    public void ShowErrorDialog(RequestError error)
    {
        // Only the first entry of the error list is shown.
        DialogBoxes.CallErrorBox("Authentication Error!", error.errors[0].error_code + "\n" + error.errors[0].message);
    }

    /// <summary>
    /// Concrete subclasses let the generic events be serialized and wired in the inspector.
    /// </summary>
    [Serializable]
    public class userDataEvent : UnityEvent<API.UserInfo> { }

    [Serializable]
    public class requestErrorEvent : UnityEvent<API.RequestError> { }
}
