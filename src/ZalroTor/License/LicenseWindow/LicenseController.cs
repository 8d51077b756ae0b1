/*
 * Holds back app start until the user has accepted a license agreement and has an activated
 * license, then fires the animator's LoadScene trigger. Start takes one of three paths. It shows
 * the agreement when the stored agreement version differs from the current one, rechecks a stored
 * key with the license manager, or opens the key entry window. An entered key is first checked and
 * then activated. Each server reply goes to a handler that either proceeds, clears stored license
 * data, or shows a popup whose buttons lead back to key entry or quit. When the check cannot reach
 * the server, a stored expiry date and an offline flag decide whether the app may start.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using ZalroTor.DialogPopupWindow;
using ZalroTor.Utils;

namespace ZalroTor.License.LicenseWindow
{
    public class LicenseController : MonoBehaviour
    {
        [SerializeField] private Animator      _anim;
        [SerializeField] private AgreementWnd  _agreementWindow;
        [SerializeField] private InputKeyWnd   _inputKeyWindow;
        [SerializeField] private Image         _modalImage;
        [SerializeField] private LicenseManager _licenseManager;

        /// <summary>
        /// Scheme id that a license must report in order to be accepted; check and activation
        /// replies with any other value are rejected.
        /// </summary>
        private const string _SCHEME_ID_STD = "3";

        /// <summary>
        /// PlayerPrefs key that holds the accepted agreement version; it reads as 0 when nothing
        /// has been accepted.
        /// </summary>
        private const string _AGREEMENT_STATUS_KEY = "NegotioationStatus";
        /// <summary>
        /// Raising this value makes Start show the agreement again to users who accepted a lower
        /// version.
        /// </summary>
        private const int    _CURRENT_AGREEMENT_VERSION_NUMBER = 1;
        

        private void Start()
        {
            // The modal image stays on until a path loads the scene or the key window closes.
            _modalImage.enabled = true;
            
            // Example: a first run reads 0, which differs from 1, so the agreement is shown even
            // if a key is already stored.
            if (PlayerPrefs.GetInt(_AGREEMENT_STATUS_KEY, 0) != _CURRENT_AGREEMENT_VERSION_NUMBER)
            {
                // AgreementAccepted only stores the version; opening key entry is wired separately
                // to the Next delegate.
                _agreementWindow.OnLicenseAgreeDelegate = AgreementAccepted;
                _agreementWindow.OnNextDelegate = OpenInputKeyWindow;
                _agreementWindow.OnCloseDelegate = CloseApplication;
                _agreementWindow.ShowWindow();
            }
            else if (!string.IsNullOrEmpty(LicenseInfo.LicenseKey))
            {
                _licenseManager.CheckActivationRequest(LicenseInfo.LicenseKey, OnCheckActivationHandler);
            }
            else
            {
                OpenInputKeyWindow();
            }
        }

        /// <summary>
        /// Does nothing when no key is stored. Otherwise it shows a popup whose Ok button starts
        /// deactivation.
        /// </summary>
        [UsedImplicitly]
        public void DeactivateLicenseButtonClick()
        {
            var info = LicenseMigrationController.SingletonData();
            if (string.IsNullOrEmpty(info.LicenseKey))
            {
                return;
            }

            AlertDialog
                .ConstructMessageAlert()
                .Title("Deactivate license")
                .Message("Start deactivate license")
                .Button("Ok", StartDeactivate)
                .Show();
        }

        void StartDeactivate()
        {
            // The key is read again when the button is clicked rather than captured when the popup
            // opened, and an empty key stops here.
            var info = LicenseMigrationController.SingletonData();
            if (string.IsNullOrEmpty(info.LicenseKey)) { return; }

            _licenseManager.DeactivateRequest(info.LicenseKey, OnDeactivationHandler);
        }

        #region Client Handlers

        /// <summary>
        /// Handles the activation reply that follows a successful check. Only an OK reply with the
        /// expected scheme id stores the license and loads the scene. Every other case falls
        /// through to a Try Again / Quit dialog built from the title and text chosen in the switch.
        /// </summary>
        private void OnActivationHandler([NotNull] LicenseResponse resp)
        {
            var    msgTitle = "Activation Failed";
            string msgText;

            switch (resp.Code)
            {
                case LicenseResponseStatus.OK:
                    if (_SCHEME_ID_STD.Equals(resp.SchemeId))
                    {
                        LicenseInfo.SetLicense(resp.LicenseKey, resp);
                        OnSuccessActivation();
                        return;
                    }
                    else
                    {
                        Debug.Log("Error on activation: " +
                        "Your license doesn't fit to this application. Please enter a valid ZalroTor license.");
                        msgText = "Your license doesn't fit to this application. Please enter a valid ZalroTor license.";
                    }
                    break;
                case LicenseResponseStatus.UNKNOWN_FORMAT:
                    Debug.Log("Activation response error " + resp.Message);
                    msgTitle = "Internal Server Error";
                    msgText = "Please connect with the application technical support team or try again later.\n" +
                              resp.Message;
                    break;
                case LicenseResponseStatus.NETWORK_ERROR:
                    Debug.Log("WWW license Error " + resp.Message);
                    msgTitle = "Conection Error";
                    msgText = resp.Message + "\n" +
                              "Please check your internet connection and try again.";
                    break;
                default:
                    Debug.Log("Error on activation " + resp.Message);
                    msgText = resp.Message;
                    break;
            }

            AlertDialog
            .ConstructYesNoAlert()
            .Title(msgTitle)
            .Message(msgText)
            .Button(0, "Try Again", OpenInputKeyWindow)
            .Button(1, "Quit", CloseApplication)
            .Show();
        }

        /// <summary>
        /// First step after a key is entered. An OK reply with the expected scheme id sends an
        /// activation request using the key from the reply. Other replies show a Try Again / Quit
        /// dialog. Network errors have no case of their own here, so they land in the default case
        /// and show the raw server message.
        /// </summary>
        private void OnCheckLicenseHandler([NotNull] LicenseResponse resp)
        {
            var    msgTitle = "License";
            string msgText;

            switch (resp.Code)
            {
                case LicenseResponseStatus.OK:
                    if (_SCHEME_ID_STD.Equals(resp.SchemeId))
                    {
                        _licenseManager.ActivateRequest(resp.LicenseKey, OnActivationHandler);
                        return;
                    }
                    else
                    {
                        Debug.Log("Error on license check: " +
                        "Your license doesn't fit to this application. Please enter a valid ZalroTor license.");
                        msgText = "Your license doesn't fit to this application. Please enter a valid ZalroTor license.";
                    }
                    break;
                case LicenseResponseStatus.UNKNOWN_FORMAT:
                    Debug.Log("Activation response error " + resp.Message);
                    msgTitle = "Internal Server Error";
                    msgText = "Please connect with the application technical support team or try again late.\n" +
                              resp.Message;
                    break;
                default:
                    Debug.Log("Error on license check " + resp.Message);
                    msgText = resp.Message;
                    break;
            }

            AlertDialog
                .ConstructYesNoAlert()
                .Title(msgTitle)
                .Message(msgText)
                .Button(0, "Try Again", OpenInputKeyWindow)
                .Button(1, "Quit", CloseApplication)
                .Show();
        }

        /// <summary>
        /// Handles the recheck of a stored key at start. OK stores the fresh license data and loads
        /// the scene without showing the key window. The five license-state codes clear the stored
        /// data and offer key entry. Any other code, NETWORK_ERROR included, goes to the offline
        /// path.
        /// </summary>
        private void OnCheckActivationHandler([NotNull] LicenseResponse resp)
        {
            switch (resp.Code)
            {
                case LicenseResponseStatus.OK:
                    LicenseInfo.SetLicense(resp.LicenseKey, resp);
                    _modalImage.enabled = false;
                    _anim.SetTrigger("LoadScene");
                    break;
                case LicenseResponseStatus.LICENSE_EMPTY:
                case LicenseResponseStatus.LICENSE_NOT_FOUND:
                case LicenseResponseStatus.LICENSE_DISABLED:
                case LicenseResponseStatus.LICENSE_EXPIRED:
                case LicenseResponseStatus.NO_ACTIVATION_FOUND:
                    Debug.Log("Error on license check " + resp.Message);

                    LicenseInfo.ClearLicenseInfo();
                    AlertDialog
                        .ConstructYesNoAlert()
                        .Title("License")
                        .Message(resp.Message)
                        .Button(0, "Try Again", OpenInputKeyWindow)
                        .Button(1, "Quit", CloseApplication)
                        .Show();
                    break;

                default:
                    Debug.Log("WWW license Error " + resp.Message);
                    OnLicenseCheckFailedByConnection();
                    break;
            }
        }

        /// <summary>
        /// OK and the codes saying that the license or activation no longer exists are all handled
        /// alike: local data is cleared and key entry opens. The two activation-limit codes show
        /// the server's message. Any other code shows a generic retry message, and both of these
        /// popups get the default Ok button with no action.
        /// </summary>
        private void OnDeactivationHandler([NotNull] LicenseResponse resp)
        {
            switch (resp.Code)
            {
                case LicenseResponseStatus.OK:
                case LicenseResponseStatus.LICENSE_EMPTY:
                case LicenseResponseStatus.LICENSE_NOT_FOUND:
                case LicenseResponseStatus.LICENSE_DISABLED:
                case LicenseResponseStatus.LICENSE_EXPIRED:
                case LicenseResponseStatus.NO_ACTIVATION_FOUND:
                    LicenseInfo.ClearLicenseInfo();
                    OpenInputKeyWindow();
                    break;

                case LicenseResponseStatus.NO_SPARE_ACTIVATIONS:
                case LicenseResponseStatus.NO_REACTIVATION_ALLOWED:
                    Debug.Log("Deactivation response error " + resp.Message);
                    AlertDialog
                        .ConstructMessageAlert()
                        .Title("Deactivation Failed")
                        .Message(resp.Message)
                        .Show();
                    break;

                default:
                    Debug.Log("Deactivation response error " + resp.Message);
                    AlertDialog
                       .ConstructMessageAlert()
                       .Title("Deactivation Failed")
                       .Message("Please repeat the operation later.")
                       .Show();
                    break;
            }
        }

        #endregion

        private static void CloseApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// The window's handlers are replaced each time it opens. Submitting a key hides the window
        /// before the check request, so a failed check reopens it only through a dialog's Try Again
        /// button.
        /// </summary>
        private void OpenInputKeyWindow()
        {
            _inputKeyWindow.OnHideWindowDelegate  = OnCloseInputKeyWindow;
            _inputKeyWindow.OnActivateKeyDelegate = key =>
            {
                _inputKeyWindow.HideWindow();
                ActivateKey(key);
            };
            _inputKeyWindow.ShowWindow();
            _modalImage.enabled = true;
        }

        private void ActivateKey(string key)
        {
            _licenseManager.CheckLicenseRequest(key, OnCheckLicenseHandler);
        }

        private void OnSuccessActivation()
        {
            _inputKeyWindow.HideObject();
            _modalImage.enabled = false;
            _anim.SetTrigger("LoadScene");
        }

        /// <summary>
        /// Closing key entry without a valid, active license quits the app. Application.Quit is
        /// ignored in the editor, so the modal image is still turned off there.
        /// </summary>
        private void OnCloseInputKeyWindow()
        {
            if (!LicenseInfo.IsLicenseValidAndActive())
            {
                CloseApplication();
            }

            _modalImage.enabled = false;
        }

        private static void AgreementAccepted()
        {
            PlayerPrefs.SetInt(_AGREEMENT_STATUS_KEY, _CURRENT_AGREEMENT_VERSION_NUMBER);
            PlayerPrefs.Save();
        }

        private void OnLicenseCheckFailedByConnection()
        {
            // A rewound clock blocks the offline path entirely, and the only button quits.
            if (LicenseInfo.TimeWasRewind)
            {
                AlertDialog
                    .ConstructMessageAlert()
                    .Title("Warning")
                    .Message("Detected hacking attempt.\nThe application will be closed.")
                    .Button("Exit", CloseApplication)
                    .Show();
            }
            else
            {
                
                var info = LicenseMigrationController.SingletonData();

                try
                {
                    // The stored date must match this pattern exactly. It is read as UTC, and with
                    // AssumeUniversal alone the parsed result is converted to local time before
                    // being compared with DateTime.Now.
                    var formats    = new[] {"yyyy-MM-dd HH:mm:ss"};
                    var expiresUtc = DateTime.ParseExact(info.ExpiresDate,
                                                         formats,
                                                         new System.Globalization.CultureInfo("en-US"),
                                                         System.Globalization.DateTimeStyles.AssumeUniversal);
                    if (DateTime.Now > expiresUtc)
                    {
                        LicenseInfo.ClearLicenseInfo();
                        AlertDialog
                        .ConstructYesNoAlert()
                        .Title("Your License Has Expired")
                        .Message("To continue using the application, please enter a valid license.")
                        .Button(0, "Enter", OpenInputKeyWindow)
                        .Button(1, "Quit", CloseApplication)
                        .Show();
                        return;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Debug.LogFormat("Expire date: {0}", info.ExpiresDate);
                    AlertDialog
                        .ConstructYesNoAlert()
                        .Title("License")
                        .Message("An information about the license was corrupted, please enter a new valid license.")
                        .Button(0, "Enter", OpenInputKeyWindow)
                        .Button(1, "Quit", CloseApplication)
                        .Show();
                    return;
                }

                // Reached only when the date parsed and has not yet passed.
                LicenseInfo.UpdateOfflineLicense();

                // When LicenseInfo.IsSevenDaysPassed is true, Proceed runs Start again, which
                // rechecks the stored key online; otherwise the scene loads without a server
                // check.
                if (LicenseInfo.IsSevenDaysPassed)
                {
                    AlertDialog
                        .ConstructYesNoAlert()
                        .Title("License Checking")
                        .Message("The application needs to check your license. " +
                            "Please make sure your computer is connected to Internet.")
                        .Button(0, "Proceed", Start)
                        .Button(1, "Quit", CloseApplication)
                        .Show();
                }
                else
                {
                    _modalImage.enabled = false;
                    _anim.SetTrigger("LoadScene");
                }
            }
        }
    }
}
