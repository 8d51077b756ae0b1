using UnityEngine;

/// <summary>
/// The asset-service sign-in remembered for auto-login, kept in PlayerPrefs as plain text like
/// the aMember credentials.
/// </summary>
public static class LocalAuthentication
{
    private const string LOGIN_KEY = "UserAuthLogin";
    private const string PASS_KEY = "UserAuthPass";
    private const string AMEMBER_KEY = "UserAuthAmember";

    public static string GetLocalAuthenticationLogin()
    {
        return PlayerPrefs.GetString(LOGIN_KEY, "");
    }

    public static string GetLocalAuthenticationPass()
    {
        return PlayerPrefs.GetString(PASS_KEY, "");
    }

    public static bool GetLocalAuthenticationAmember()
    {
        return PlayerPrefs.GetInt(AMEMBER_KEY, 0) == 1;
    }

    public static void SaveAuthenticationData(string login, string pass, bool amember)
    {
        PlayerPrefs.SetString(LOGIN_KEY, login);
        PlayerPrefs.SetString(PASS_KEY, pass);
        PlayerPrefs.SetInt(AMEMBER_KEY, amember ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True when both a login and a password are saved.
    /// </summary>
    public static bool CheckLocalAuthentication()
    {
        return !string.IsNullOrEmpty(GetLocalAuthenticationLogin()) && !string.IsNullOrEmpty(GetLocalAuthenticationPass());
    }
}
