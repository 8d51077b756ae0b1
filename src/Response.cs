using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A softsale licensing reply. Every value is kept as text; a field missing from the reply, or a
/// reply that is not a JSON object, leaves it null.
/// </summary>
public class Response {

    public Response(string json)
    {
        var items = MiniJSON.Json.Deserialize(json) as IDictionary<string, object>;

        if (items == null)
            return;

        Code = GetValue(items, "code");
        Message = GetValue(items, "message");
        SchemeId = GetValue(items, "scheme_id");
        ActivationCode = GetValue(items, "activation_code");
        LicenseExpires = GetValue(items, "license_expires") ?? GetValue(items, "expires");
        NextCheck = GetValue(items, "next_check");
    }

    public string Code;
    public string Message;
    public string SchemeId;
    public string ActivationCode;
    public string LicenseExpires;
    public string NextCheck;

    private static string GetValue(IDictionary<string, object> items, string key)
    {
        object value;

        if (items.TryGetValue(key, out value) && value != null)
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        return null;
    }
}
