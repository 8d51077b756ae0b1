/*
 * Plain container for the persisted license record. The constructor sets every string to empty,
 * AgreeLicense to -1 and ExpiryDate to tick zero (DateTime.MinValue).
 */
using System;

public class LicenseData {

    public LicenseData()
    {
        ActivationCode = "";
        // Only 1 counts as agreed in LicenseInfo.GetAgreeLicense, so a new record reads as not
        // agreed.
        AgreeLicense = -1;
        HardwareId = "";
        LastCheck = "";
        License = "";
        LicenseKey = "";
        NextCheck = "";
        SchemeId = "";
        ExpiryDate = new DateTime(0);
    }

    public string ActivationCode;
    public int AgreeLicense;
    public string HardwareId;
    public string LastCheck;
    public string License;
    public string LicenseKey;
    public string NextCheck;
    public string SchemeId;
    public DateTime ExpiryDate;
}
