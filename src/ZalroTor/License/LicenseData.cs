/*
 * Serializable record of the license state that LicenseMigrationController persists. The
 * constructor sets every string to empty and every number to zero; ClearLicenseInfo saves exactly
 * this state to wipe a license. License equal to 1 marks an active license.
 */
using System;

namespace ZalroTor.License
{
    [Serializable]
    public class LicenseData
    {
        public string ActivationCode;
        public string ExpiresDate;
        public string HardwareId;
        public long LastCheck;
        public int License;
        public string LicenseKey;
        public long NextCheck;
        public string SchemeId;

        public LicenseData()
        {
            ActivationCode = "";
            HardwareId = "";
            LastCheck = 0;
            License = 0;
            LicenseKey = "";
            NextCheck = 0;
            SchemeId = "";
            ExpiresDate = "";
        }
    }
}
