/*
 * Sends user account calls as form POSTs, all through one shared coroutine on this MonoBehaviour.
 * Each public method builds a WWWForm. SendRequest then waits for the response, turns its text and
 * status code into UserData, substitutes a client-side error when the server sent none, and
 * invokes the callback.
 */
namespace API
{
	using System.Collections;
	using UnityEngine.Events;
	using UnityEngine;

	[System.Serializable]
	public class UserRequests : MonoBehaviour
	{
		private const string AUTHENTICATION_URL = "https://assets.service.example/api/sign_in";
		private const string USER_UPDATE_URL = "";
		private const string SINGLE_USER_URL = "";
		private const string LOGOUT_URL = "";

		public void Authenticate(bool amember, string login, string password, UnityAction<UserData> responseAction)
		{
			WWWForm form = new WWWForm();

			if (amember)
				form.AddField("provider", "amember");
			else
				form.AddField("provider", "straight");


			form.AddField("login", login);
			form.AddField("password", password);

			StartCoroutine(SendRequest(AUTHENTICATION_URL, form, responseAction));
		}

		public void UserUpdate(string authToken, string include, UnityAction<UserData> responseAction)
		{
			WWWForm form = new WWWForm();
			form.AddField("auth_token", authToken);
			form.AddField("include", include);

			StartCoroutine(SendRequest(USER_UPDATE_URL, form, responseAction));
		}

		public void GetSingleUser(string authToken, UnityAction<UserData> responseAction)
		{
			WWWForm form = new WWWForm();
			form.AddField("auth_token", authToken);

			StartCoroutine(SendRequest(SINGLE_USER_URL, form, responseAction));
		}

		public void Logout(string authToken, UnityAction<UserData> responseAction)
		{
			WWWForm form = new WWWForm();
			form.AddField("auth_token", authToken);

			StartCoroutine(SendRequest(LOGOUT_URL, form, responseAction));
		}

		/// <summary>
		/// This runs after the calling method has returned. The callback fires on a later frame, so
		/// callers must wait for it rather than read a result right after starting a request.
		/// </summary>
		private IEnumerator SendRequest(string url, WWWForm form, UnityAction<UserData> responseAction)
		{
			WWW www = new WWW(url, form);
			yield return www;

			Debug.Log("Response: " + WWWUtility.GetResponseCode(www));
			UserData result = new UserData(www.text, WWWUtility.GetResponseCode(www));
			// A request that failed with no error from the server (no network, a timeout) fails
			// with its own error.
			if (www.error != null && result.Error == null)
			{
				result.Status = "Error";
				// WWW's error text becomes the single message, so callers read it through
				// GetErrorMessages just like a server error.
				result.Error = new RequestError { errors = new[] { new RequestError.error { message = www.error } } };
			}
			responseAction.Invoke(result);
		}
	}
}
