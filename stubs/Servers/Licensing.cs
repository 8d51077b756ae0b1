// Stand-in for the licensing server (softsale API): refuses every key.
using System;
using System.Text.Json;

static class Licensing
{
    public const string PathPrefix = "/in/softsale/api/";

    // Answers activate, check-activation, check-license and deactivate (form fields key and
    // request[hardware-id]) with a refusal, HTTP 200 with the softsale code in the body, as
    // LicenseManager reads it into LicenseResponse. Other endpoints: null (404).
    public static string Reply(string endpoint, string form)
    {
        if (endpoint != "activate" && endpoint != "check-activation"
            && endpoint != "check-license" && endpoint != "deactivate")
            return null;

        return string.IsNullOrEmpty(FormValue(form, "key"))
            ? JsonSerializer.Serialize(new { code = "license_empty", message = "License key is empty" })
            : JsonSerializer.Serialize(new { code = "license_not_found", message = "License key not found" });
    }

    // Also reads a query string (same encoding); null when the field is missing.
    internal static string FormValue(string form, string name)
    {
        foreach (string pair in form.Split('&'))
        {
            string[] parts = pair.Split('=', 2);
            if (Uri.UnescapeDataString(parts[0].Replace('+', ' ')) == name)
                return parts.Length > 1 ? Uri.UnescapeDataString(parts[1].Replace('+', ' ')) : "";
        }
        return null;
    }
}
