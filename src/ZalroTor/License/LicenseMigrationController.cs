/*
 * Keeps a single in-memory LicenseData and mirrors it to PlayerPrefs under fixed keys.
 * SingletonData loads the record from PlayerPrefs on first use and returns the same instance
 * afterwards, so callers that change fields edit the shared copy. SaveLicenseData replaces that
 * instance and writes every field back.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace ZalroTor.License
{
    public static class LicenseMigrationController
    {
        private static LicenseData _licenseData;

        [NotNull]
        public static LicenseData SingletonData()
        {
            if (_licenseData == null)
            {
                var license = new LicenseData();
                license.ActivationCode = PlayerPrefs.GetString("FVSL_ActivationCode", "");
                license.HardwareId = PlayerPrefs.GetString("FVSL_HardwareId", "");
                // The two long fields are stored as strings because PlayerPrefs has no 64-bit
                // integer type. A non-numeric saved value makes Convert.ToInt64 throw.
                license.LastCheck = System.Convert.ToInt64(PlayerPrefs.GetString("FVSL_LastCheck", "0"));
                license.License = PlayerPrefs.GetInt("FVSL_License", 0);
                license.LicenseKey = PlayerPrefs.GetString("FVSL_LicenseKey", "");
                license.NextCheck = System.Convert.ToInt64(PlayerPrefs.GetString("FVSL_NextCheck", "0"));
                license.SchemeId = PlayerPrefs.GetString("FVSL_SchemeId", "");
                license.ExpiresDate = PlayerPrefs.GetString("FVSL_Expires", "");
                _licenseData = license;
            }
            return _licenseData;
        }

        public static void SaveLicenseData([NotNull] LicenseData data)
        {
            _licenseData = data;
            if (_licenseData == null)
            {
                return;
            }
            PlayerPrefs.SetString("FVSL_ActivationCode", _licenseData.ActivationCode);
            PlayerPrefs.SetString("FVSL_HardwareId", _licenseData.HardwareId);
            PlayerPrefs.SetString("FVSL_LastCheck", _licenseData.LastCheck.ToString());
            PlayerPrefs.SetInt("FVSL_License", _licenseData.License);
            PlayerPrefs.SetString("FVSL_LicenseKey", _licenseData.LicenseKey);
            PlayerPrefs.SetString("FVSL_NextCheck", _licenseData.NextCheck.ToString());
            PlayerPrefs.SetString("FVSL_SchemeId", _licenseData.SchemeId);
            PlayerPrefs.SetString("FVSL_Expires", _licenseData.ExpiresDate);
            // Writes the preferences to storage now instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }
    }
}
