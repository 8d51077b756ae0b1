/*
 * Lets the user give up the license held on this device. A yes/no dialog asks for confirmation,
 * the stored key goes to the deactivate endpoint through LicenseManager, and the reply decides the
 * outcome. Replies meaning the device no longer holds a usable license wipe the saved license data
 * and reload the first scene. Other replies leave the data unchanged and show a failure dialog.
 */
using ZalroTor.DialogPopupWindow;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ZalroTor.License
{
    public class DeactivateLicenseController : MonoBehaviour
    {
        [SerializeField] 
        private LicenseManager _manager;

        private const string FIRST_SCENE_NAME = "FirstScene";

        /// <summary>
        /// Choosing Deactivate runs DeactivateLicense; Cancel has no handler and only closes the
        /// dialog.
        /// </summary>
        public void ShowDeactivateRequest()
        {
            AlertDialog
            .ConstructYesNoAlert()
            .Title("Deactivate license")
            .Message("Do you want to deactivate?")
            .Button(0, "Deactivate", DeactivateLicense)
            .Button(1, "Cancel", null)
            .Show();
            
        }

        /// <summary>
        /// With no stored key there is nothing to send, so the confirmation does nothing.
        /// </summary>
        private void DeactivateLicense()
        {
            LicenseData licenseData = LicenseMigrationController.SingletonData();
            if (string.IsNullOrEmpty(licenseData.LicenseKey))
            {
                return;
            }
            StartDeactivate();
        }

        private void StartDeactivate()
        {
            LicenseData licenseData = LicenseMigrationController.SingletonData();
            if (!string.IsNullOrEmpty(licenseData.LicenseKey))
            {
                _manager.DeactivateRequest(licenseData.LicenseKey, OnDeactivationHandler);
            }
        }

        private void OnDeactivationHandler([NotNull] LicenseResponse resp)
        {
            // NETWORK_ERROR and UNKNOWN_FORMAT, which LicenseManager builds for transport and
            // parse failures, fall to the default branch. That branch shows the generic retry text
            // instead of the raw error.
            switch (resp.Code)
            {
                case LicenseResponseStatus.OK:
                case LicenseResponseStatus.LICENSE_EMPTY:
                case LicenseResponseStatus.LICENSE_NOT_FOUND:
                case LicenseResponseStatus.LICENSE_DISABLED:
                case LicenseResponseStatus.LICENSE_EXPIRED:
                case LicenseResponseStatus.NO_ACTIVATION_FOUND:
                    LicenseInfo.ClearLicenseInfo();
                    SceneManager.LoadScene(FIRST_SCENE_NAME);
                    break;
                // For these two statuses the user sees the server's own message.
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
    }
}
