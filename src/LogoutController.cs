using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoutController : MonoBehaviour
{
    /// <summary>
    /// Forgets the saved sign-in, so the next start does not log in again, and the signed-in user.
    /// Needs the object tagged "AuthenticationInfo".
    /// </summary>
    public void Logout()
    {
        LocalAuthentication.SaveAuthenticationData("", "", false);
        GameObject.FindGameObjectWithTag("AuthenticationInfo").GetComponent<AuthenticationData>().UserInfo = null;
    }

    public void ResetScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
