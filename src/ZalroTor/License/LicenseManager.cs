/*
 * Sends license requests to the four licensing endpoints and passes each reply to a callback as a
 * LicenseResponse. Every public request method starts the same DoRequest coroutine. It posts the
 * key and this device's unique ID as a form, waits for the reply, and maps the result. Transport
 * errors become NETWORK_ERROR, unparsable bodies become UNKNOWN_FORMAT, and a JSON object is
 * copied onto the response's attributed properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace ZalroTor.License
{
    public class LicenseManager : MonoBehaviour
    {
        private const string _ACTIVATE_URL = "https://licensing.example/in/softsale/api/activate";
        private const string _CHECK_ACTIVATION_URL = "https://licensing.example/in/softsale/api/check-activation";
        private const string _CHECK_LICENSE_URL = "https://licensing.example/in/softsale/api/check-license";
        private const string _DEACTIVATE_URL = "https://licensing.example/in/softsale/api/deactivate";

        public static string GetUniqueId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public void ActivateRequest(string key, UnityAction<LicenseResponse> callback)
        {
            // The request is a coroutine, so it stops with this component if its GameObject is
            // disabled or destroyed, and the callback then never runs.
            StartCoroutine(DoRequest(_ACTIVATE_URL, key, callback));
        }

        public void CheckActivationRequest(string key, UnityAction<LicenseResponse> callback)
        {
            StartCoroutine(DoRequest(_CHECK_ACTIVATION_URL, key, callback));
        }

        public void DeactivateRequest(string key, UnityAction<LicenseResponse> callback)
        {
            StartCoroutine(DoRequest(_DEACTIVATE_URL, key, callback));
        }

        public void CheckLicenseRequest(string key, UnityAction<LicenseResponse> callback)
        {
            StartCoroutine(DoRequest(_CHECK_LICENSE_URL, key, callback));
        }

        private IEnumerator DoRequest(string url, string licenseKey, UnityAction<LicenseResponse> callback)
        {
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("key", licenseKey);
            wwwForm.AddField("request[hardware-id]", GetUniqueId());

            var www = new WWW(url, wwwForm);
            yield return www;

            LicenseResponse resp = new LicenseResponse(licenseKey);

            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    // A JSON body that is not an object fails this cast and is caught below as
                    // UNKNOWN_FORMAT.
                    var jsonItems = (IDictionary<string, object>) MiniJSON.Json.Deserialize(www.text);

                    JsonApi.JsonApi.ParseAttributes(jsonItems, resp, typeof(LicenseResponse));
                }
                catch (Exception e)
                {
                    resp = new LicenseResponse(licenseKey, LicenseResponseStatus.UNKNOWN_FORMAT, e.Message);
                }
            }
            else
            {
                resp = new LicenseResponse(licenseKey, LicenseResponseStatus.NETWORK_ERROR, www.error);
            }

            // A null callback is allowed; the request still runs, but its result is dropped.
            if (callback != null)
            {
                callback(resp);
            }
        }
    }
}
