/*
 * Static access point for the persisted license record, which it reloads from
 * LicenseMigrationController before each read or write and saves back after changes. License, key,
 * hardware id, activation code, scheme id and check values are stored through Encoder.Encode and
 * read back through Encoder.Decode. A validation start time and a blocked flag are kept apart from
 * the record, in PlayerPrefs, and the days passed since validation are worked out from them.
 */
using UnityEngine;
using System;
using System.Net.NetworkInformation;

public class LicenseInfo : MonoBehaviour {

    /// <summary>
    /// GetLicense and GetLicenseKey update License and Key; the other public static fields are not
    /// assigned in this class.
    /// </summary>
    public static int License;
    public static string Key;
    public static string HardwareId;
    public static string ActivationCode;
    public static string SchemeId;
    public static int NextCheck;
    public static DateTime LastCheck;

    /// <summary>
    /// Overwritten by GetLicenseData on every call, so each member works on the latest stored
    /// record.
    /// </summary>
    private static LicenseData _licenseData;
    public static bool isPro
    {
        get
        {
            GetLicenseData();


            // Pro needs both a decoded license of "1" and the pro scheme id. A license set to -1
            // by PassLicense, or the standard scheme, gives false.
            if (_licenseData != null && Encoder.Decode(_licenseData.License).Equals("1") &&
                Encoder.Decode(_licenseData.SchemeId).Equals(LicenseController.SCHEME_ID_PRO))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }


    private static void GetLicenseData()
    {
        _licenseData = LicenseMigrationController.GetLicenseData();
    }

    public static int GetLicense()
    {
        GetLicenseData();

        if (_licenseData != null && _licenseData.License != null)
        {
            // An empty decoded value becomes 0, "1" becomes 1, and PassLicense's "-1" becomes -1.
            // Any other non-numeric text makes int.Parse throw FormatException.
            License = int.Parse(Encoder.Decode(_licenseData.License) == "" ? "0" : Encoder.Decode(_licenseData.License));
            return License;
        }
        else
            return 0;

    }
    public static bool GetAgreeLicense()
    {
        GetLicenseData();

        if (_licenseData != null)
        {
            return _licenseData.AgreeLicense == 1;
        }
        return false;
    }
    public static void SetAgreeLicense()
    {
        GetLicenseData();

        if (_licenseData == null)
            _licenseData = new LicenseData();
        _licenseData.AgreeLicense = 1;
        LicenseMigrationController.SaveLicenseData(_licenseData);
    }
    /// <summary>
    /// Marks the license as -1 in the stored record and keeps every other field as it is.
    /// </summary>
    public static void PassLicense()
    {
        GetLicenseData();

        if (_licenseData == null)
            _licenseData = new LicenseData();
        _licenseData.License = Encoder.Encode((-1).ToString());
        LicenseMigrationController.SaveLicenseData(_licenseData);
    }

    public static string GetLicenseKey()
    {
        string result = "";
        GetLicenseData();

        if (_licenseData != null && _licenseData.LicenseKey != null)
        {
            Key = Encoder.Decode(_licenseData.LicenseKey);
            result = Key;
        }
        return result;
    }
    /// <summary>
    /// Overwrites license, key, hardware id, scheme id, next-check and last-check time, encoding
    /// each value, then saves the record unless the hardware id is empty.
    /// </summary>
    public static void SetLicense(string licenseKey, Response response)
    {
        GetLicenseData();

        if (_licenseData == null)
            _licenseData = new LicenseData();
        _licenseData.License = Encoder.Encode(1.ToString());
        _licenseData.LicenseKey = Encoder.Encode(licenseKey);
        string HWID = LicenseInfo.GetUniqueId();
        _licenseData.HardwareId = Encoder.Encode(HWID);
        // If the reply has no activation code, the code already stored stays in the record.
        if (!string.IsNullOrEmpty(response.ActivationCode))
        {
            _licenseData.ActivationCode = Encoder.Encode(response.ActivationCode);
        }
        _licenseData.SchemeId = Encoder.Encode(response.SchemeId);
        _licenseData.NextCheck = Encoder.Encode(response.NextCheck);
        // DateTime.Now.ToString() depends on the current culture.
        _licenseData.LastCheck = Encoder.Encode(DateTime.Now.ToString());

        if (!string.IsNullOrEmpty(response.LicenseExpires))
        {
            // The expiry text must read year-month-day, a space, then hour:minute:second. Without
            // a time part, splittedDate[1] throws IndexOutOfRangeException.
            string[] splittedDate = response.LicenseExpires.Split(new char[] { ' ' });
            string[] dateValues = splittedDate[0].Split(new char[] { '-' });
            int year = Convert.ToInt32(dateValues[0]);
            int month = Convert.ToInt32(dateValues[1]);
            int day = Convert.ToInt32(dateValues[2]);

            string[] timeValues = splittedDate[1].Split(new char[] { ':' });
            int hours = Convert.ToInt32(timeValues[0]);
            int minutes = Convert.ToInt32(timeValues[1]);
            int seconds = Convert.ToInt32(timeValues[2]);

            _licenseData.ExpiryDate = new DateTime(year, month, day, hours, minutes, seconds);
        }
        // With an empty hardware id the fields set above are discarded and the record is reset.
        if (HWID == "")
            ClearLicenseInfo();
        else
            LicenseMigrationController.SaveLicenseData(_licenseData);
    }

    /// <summary>
    /// Replaces the whole record with defaults, so AgreeLicense also goes back to -1.
    /// </summary>
    public static void ClearLicenseInfo()
    {
        Debug.Log("Clear license info!");
        _licenseData = new LicenseData();
        LicenseMigrationController.SaveLicenseData(_licenseData);
    }

    public static string GetUniqueId()
    {
        string HWID = SystemInfo.deviceUniqueIdentifier;
        return HWID;
    }

    public static string GetMacAddress()
    {
        string macAddresses = "";

        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            PhysicalAddress pa = nic.GetPhysicalAddress();
            if (pa.ToString() != "")
            {
                macAddresses = pa.ToString();
                break;
            }
        }

        return macAddresses;
    }

    public const string DAY_OF_VALIDATION = "DayOfValidation";
    public const string APP_BLCOKED = "AppBlocked";

    /// <summary>
    /// Saves the current time in the culture's string form. GetDayOfValidation parses it back, and
    /// DateTime.Parse throws on the empty string that PlayerPrefs returns if DayOfValidation never
    /// ran.
    /// </summary>
    public static void DayOfValidation()
    {
        startDate = DateTime.Now;
        PlayerPrefs.SetString(DAY_OF_VALIDATION, startDate.ToString());
    }

    private static DateTime GetDayOfValidation()
    {
        string d = PlayerPrefs.GetString(DAY_OF_VALIDATION);
        DateTime startTime = DateTime.Parse(d);

        return startTime;
    }

    /// <summary>
    /// Any non-empty value counts as blocked, and nothing in this class clears it.
    /// </summary>
    public static void SetAppBlocked()
    {
        PlayerPrefs.SetString(APP_BLCOKED, APP_BLCOKED);
    }

    public static bool IsAppBlocked()
    {
        return !String.IsNullOrEmpty(PlayerPrefs.GetString(APP_BLCOKED));
    }

    /// <summary>
    /// Rounds total days to the nearest whole day through ToString("0"). For example, 6.6 days
    /// gives 7, so IsSevenDaysPassed can turn true after about six and a half days.
    /// </summary>
    public static int GetDaysPassed()
    {
        today = DateTime.Now;
        TimeSpan diffResult = today.Subtract(GetDayOfValidation());
        double diff = diffResult.TotalDays;
        int day = int.Parse(diff.ToString("0"));

        return day;
    }

    public static bool IsSevenDaysPassed
    {
        get
        {
            return GetDaysPassed() >= 7;
        }
    }


    /// <summary>
    /// Reads the record directly. A record that never got an expiry date keeps tick zero and so
    /// reads as expired.
    /// </summary>
    public static bool IsLicenseExpired
    {
        get
        {
            return DateTime.Now >= LicenseMigrationController.GetLicenseData().ExpiryDate;
        }
    }

    /// <summary>
    /// Hold only the latest value that DayOfValidation or GetDaysPassed worked with.
    /// </summary>
    private static DateTime startDate;
    private static DateTime today;
}
