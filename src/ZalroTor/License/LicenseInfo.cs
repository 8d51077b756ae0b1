/*
 * Static helpers over the cached LicenseData that record an activation, refresh it offline,
 * release it, wipe it, and report whether it is active. Every change goes through
 * LicenseMigrationController.SaveLicenseData, so the cache and PlayerPrefs stay in step. A
 * separate PlayerPrefs entry holds the Unix timestamp of the last successful SetLicense, and the
 * seven-day check counts from it.
 */
using System;
using ZalroTor.Utils;
using UnityEngine;

namespace ZalroTor.License
{
    public static class LicenseInfo
    {
        public const int TICKS_IN_SECOND = 10000000;
        private const string _DAY_OF_VALIDATION = "FVSL_DayOfValidation";

        public static bool IsSevenDaysPassed
        {
            get
            {
                // Days are truncated, so 6.9 days gives 6 and this stays false until seven full
                // days have passed.
                return DaysPassed >= 7;
            }
        }

        public static bool TimeWasRewind
        {
            get
            {
                // True when the clock reads at or before the last recorded check. With the default
                // LastCheck of 0 it is false, because current tick counts are positive.
                return DateTime.UtcNow.Ticks <= LicenseMigrationController.SingletonData().LastCheck;
            }
        }

        public static string LicenseKey
        {
            get
            {
                LicenseData licenseData = LicenseMigrationController.SingletonData();
                return licenseData.LicenseKey;
            }
        }

        private static DateTime DayOfValidation
        {
            get
            {
                // When no timestamp has been saved, the string defaults to "0". A non-numeric
                // stored string makes Convert.ToInt64 throw FormatException.
                return TimeUtils.UnixTimeStampToDateTime(Convert.ToInt64(PlayerPrefs.GetString(_DAY_OF_VALIDATION, "0")));
            }
        }

        private static long DaysPassed
        {
            get
            {
                var currentDate = DateTime.Now;
                TimeSpan ts = currentDate.Subtract(DayOfValidation);
                var result = (long) ts.TotalDays;
                return result;
            }
        }

        /// <summary>
        /// Clears the active flag and the key but keeps the hardware ID, activation code, scheme
        /// and check times, unlike ClearLicenseInfo.
        /// </summary>
        public static void PassLicense()
        {
            LicenseData licenseData = LicenseMigrationController.SingletonData();
            licenseData.License = 0;
            licenseData.LicenseKey = String.Empty;
            LicenseMigrationController.SaveLicenseData(licenseData);
        }

        public static void UpdateOfflineLicense()
        {
            LicenseData license = LicenseMigrationController.SingletonData();
            license.License = 1;
            long ticks = DateTime.UtcNow.Ticks;
            // Integer division drops the part below one second, e.g. 12,345,678,901 ticks becomes
            // 12,340,000,000.
            ticks = (ticks / TICKS_IN_SECOND) * TICKS_IN_SECOND;
            // NextCheck grows by the whole seconds elapsed since LastCheck. With LastCheck at 100
            // s, now at 160 s and NextCheck 3600, the difference is -60 and NextCheck becomes
            // 3660.
            license.NextCheck -= (license.LastCheck - ticks) / TICKS_IN_SECOND;
            license.LastCheck = ticks;
            LicenseMigrationController.SaveLicenseData(license);
        }

        public static bool IsLicenseValidAndActive()
        {
            LicenseData license = LicenseMigrationController.SingletonData();

            return (license.License == 1);
        }

        public static void SetLicense(string licenseKey, LicenseResponse response)
        {
            LicenseData license = LicenseMigrationController.SingletonData();
            var hardwareId = LicenseManager.GetUniqueId();
            // An empty hardware ID wipes all stored license data instead of recording the
            // activation.
            if (string.IsNullOrEmpty(hardwareId))
            {
                ClearLicenseInfo();
            }
            else
            {
                license.License = 1;
                license.LicenseKey = licenseKey;
                license.HardwareId = hardwareId;
                if (!string.IsNullOrEmpty(response.ActivationCode))
                {
                    license.ActivationCode = response.ActivationCode;                    
                }
                else
                {
                    license.ActivationCode = "";
                }
                license.SchemeId = response.SchemeId;
                license.NextCheck = response.NextCheck;
                long ticks = DateTime.UtcNow.Ticks;
                ticks = (ticks / TICKS_IN_SECOND) * TICKS_IN_SECOND;
                license.LastCheck = ticks;
                license.ExpiresDate = response.LicenseExpires;
                LicenseMigrationController.SaveLicenseData(license);
                // Runs only after the license data is saved, so the seven-day window restarts only
                // when an activation is recorded.
                SaveNewDayOfValidation();
            }
        }

        public static void ClearLicenseInfo()
        {
            Debug.Log("Clear license info!");
            LicenseMigrationController.SaveLicenseData(new LicenseData());
        }

        private static void SaveNewDayOfValidation()
        {   
            PlayerPrefs.SetString(_DAY_OF_VALIDATION, TimeUtils.DateTimeToUnixTimestamp(DateTime.UtcNow).ToString());
        }
    }
}
