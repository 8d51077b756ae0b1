using System;
using System.Globalization;
using ZalroTorLicense = ZalroTor.License;

/// <summary>
/// The licence store that LicenseInfo reads is the one the start-up gate writes
/// (ZalroTor.License.LicenseMigrationController, FVSL_* keys). Strings are handed out
/// Base64-encoded, as LicenseInfo expects, and decoded on the way back.
/// </summary>
public static class LicenseMigrationController
{
    private const string EXPIRES_FORMAT = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// Null when the gate's store holds no licence key. AgreeLicense is not kept there, so it
    /// always comes back as -1.
    /// </summary>
    public static LicenseData GetLicenseData()
    {
        ZalroTorLicense.LicenseData stored = ZalroTorLicense.LicenseMigrationController.SingletonData();

        if (string.IsNullOrEmpty(stored.LicenseKey))
        {
            return null;
        }

        LicenseData data = new LicenseData();
        data.License = Encoder.Encode(stored.License.ToString());
        data.LicenseKey = Encoder.Encode(stored.LicenseKey);
        data.HardwareId = Encoder.Encode(stored.HardwareId);
        data.ActivationCode = Encoder.Encode(stored.ActivationCode);
        data.SchemeId = Encoder.Encode(stored.SchemeId);
        data.NextCheck = Encoder.Encode(stored.NextCheck.ToString());
        // The gate keeps the last check as UTC ticks, LicenseInfo as local DateTime text.
        if (stored.LastCheck != 0)
        {
            data.LastCheck = Encoder.Encode(new DateTime(stored.LastCheck, DateTimeKind.Utc).ToLocalTime().ToString());
        }

        DateTime expiryDate;
        if (DateTime.TryParseExact(stored.ExpiresDate, EXPIRES_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out expiryDate))
        {
            data.ExpiryDate = expiryDate;
        }
        return data;
    }

    /// <summary>
    /// Null or cleared data (LicenseInfo.ClearLicenseInfo) clears the gate's store.
    /// </summary>
    public static void SaveLicenseData(LicenseData data)
    {
        ZalroTorLicense.LicenseData stored = new ZalroTorLicense.LicenseData();

        if (data != null)
        {
            string license = Encoder.Decode(data.License);
            string nextCheck = Encoder.Decode(data.NextCheck);
            string lastCheck = Encoder.Decode(data.LastCheck);

            stored.License = license == "" ? 0 : int.Parse(license);
            stored.LicenseKey = Encoder.Decode(data.LicenseKey);
            stored.HardwareId = Encoder.Decode(data.HardwareId);
            stored.ActivationCode = Encoder.Decode(data.ActivationCode);
            stored.SchemeId = Encoder.Decode(data.SchemeId);
            stored.NextCheck = nextCheck == "" ? 0 : Convert.ToInt64(nextCheck);
            stored.LastCheck = lastCheck == "" ? 0 : DateTime.Parse(lastCheck).ToUniversalTime().Ticks;
            // Tick 0 is LicenseData's "no expiry date".
            stored.ExpiresDate = data.ExpiryDate.Ticks == 0 ? "" : data.ExpiryDate.ToString(EXPIRES_FORMAT, CultureInfo.InvariantCulture);
        }

        ZalroTorLicense.LicenseMigrationController.SaveLicenseData(stored);
    }
}
