/*
 * Result of one license server call, built in one of two ways. LicenseManager.DoRequest creates it
 * from a key alone and then fills it with JsonApi.ParseAttributes. When the request or parsing
 * fails, it is built from a key, a status and a message instead. Each JsonApiAttribute names the
 * JSON key, compared ordinally, that feeds a property; LicenseKey has no such key and comes only
 * from the constructor. Setters are private, so the public API cannot change values after the
 * response is built.
 */
using System;
using System.Diagnostics;
using ZalroTor.JsonApi.Attributes;

namespace ZalroTor.License
{
    public class LicenseResponse
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_licenseKey;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LicenseResponseStatus m_code;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_message;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_activationCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_schemeId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_schemeTitle;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string m_expires;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_nextCheck;

        /// <summary>
        /// Only the key is set here; every other property keeps its default until ParseAttributes
        /// writes it.
        /// </summary>
        public LicenseResponse(string licenseKey)
        {
            LicenseKey = licenseKey;
        }

        /// <summary>
        /// Used for failures found on the client. All other properties keep their defaults, so
        /// ActivationCode, SchemeId and NextCheck are null or 0.
        /// </summary>
        public LicenseResponse(string licenseKey, LicenseResponseStatus statusCode, string message)
        {
            LicenseKey = licenseKey;
            Code = statusCode;
            Message = message;
        }

        public string LicenseKey
        {
            get
            {
                return m_licenseKey;
            }
            private set
            {
                m_licenseKey = value;
            }
        }

        /// <summary>
        /// This value decides the branch taken in
        /// DeactivateLicenseController.OnDeactivationHandler.
        /// </summary>
        [JsonApiAttribute("code", StringComparison.Ordinal)]
        public LicenseResponseStatus Code
        {
            get
            {
                return m_code;
            }
            private set
            {
                m_code = value;
            }
        }

        [JsonApiAttribute("message", StringComparison.Ordinal)]
        public string Message
        {
            get
            {
                return m_message;
            }
            private set
            {
                m_message = value;
            }
        }

        [JsonApiAttribute("activation_code", StringComparison.Ordinal)]
        public string ActivationCode
        {
            get
            {
                return m_activationCode;
            }
            private set
            {
                m_activationCode = value;
            }
        }

        [JsonApiAttribute("scheme_id", StringComparison.Ordinal)]
        public string SchemeId
        {
            get
            {
                return m_schemeId;
            }
            private set
            {
                m_schemeId = value;
            }
        }

        [JsonApiAttribute("scheme_title", StringComparison.Ordinal)]
        public string SchemeTitle
        {
            get
            {
                return m_schemeTitle;
            }
            private set
            {
                m_schemeTitle = value;
            }
        }

        /// <summary>
        /// Two keys map onto this one property, so a reply may carry the expiry under either name.
        /// </summary>
        [JsonApiAttribute("license_expires", StringComparison.Ordinal)]
        [JsonApiAttribute("expires", StringComparison.Ordinal)]
        public string LicenseExpires
        {
            get
            {
                return m_expires;
            }
            private set
            {
                m_expires = value;
            }
        }

        /// <summary>
        /// Declared as an int; LicenseInfo.SetLicense widens it into the long
        /// LicenseData.NextCheck.
        /// </summary>
        [JsonApiAttribute("next_check", StringComparison.Ordinal)]
        public int NextCheck
        {
            get
            {
                return m_nextCheck;
            }
            private set
            {
                m_nextCheck = value;
            }
        }
    }
}
