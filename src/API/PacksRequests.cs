/*
 * Sends two pack calls as coroutines on this MonoBehaviour: a GET that lists packs and a form POST
 * that decrements a pack's renders. Each coroutine waits for its WWW request, logs the body, wraps
 * the text and status code in FetchedPacksData or PackData, and invokes the caller's callback
 * whether or not the request succeeded.
 */
namespace API
{
	using System.Collections;
	using UnityEngine.Events;
	using UnityEngine;

	[System.Serializable]
	public class PacksRequests : MonoBehaviour
	{
		private const string FETCH_PACKS_URL = "https://assets.service.example/api/packs?auth_token=";	// with ?auth_token={auth_token}
		private const string DECREMENT_PACK_RENDERS_URL = "https://assets.service.example/api/packs/decrement_renders.json";

		public void FetchPacks(string authToken, bool includeAnimation, UnityAction<FetchedPacksData> responseAction)
		{
			string url = FETCH_PACKS_URL + authToken;
			
			if (includeAnimation)
				url += "&include=animations";

			// The base URL is logged with *** where the token sits, which keeps the token out of
			// the log.
			Debug.Log("Request " + FETCH_PACKS_URL + "***" + (includeAnimation ? "&include=animations" : ""));
			StartCoroutine(SendFetchPacksRequest(url,responseAction));
		}

		public void DecrementPackRenders(string authToken, string packId, UnityAction<PackData> responseAction)
		{
			WWWForm form = new WWWForm();
			form.AddField("auth_token", authToken);
			form.AddField("id", packId);

			StartCoroutine(SendDecrementRequest(form, responseAction));
		}

		private IEnumerator SendFetchPacksRequest(string url, UnityAction<FetchedPacksData> responseAction)
		{
			WWW www = new WWW(url);
			// Yielding the WWW resumes the coroutine only after the download ends, so the callback
			// fires on a later frame, not inside FetchPacks.
			yield return www;

			Debug.Log("PacksResponse " + www.text);
			FetchedPacksData result = new FetchedPacksData(www.text, WWWUtility.GetResponseCode(www));
			responseAction.Invoke(result);
		}

		private IEnumerator SendDecrementRequest(WWWForm form, UnityAction<PackData> responseAction)
		{
			WWW www = new WWW(DECREMENT_PACK_RENDERS_URL, form);
			yield return www;

			Debug.Log("PacksDecrementResponse " + www.text);
			PackData result = new PackData(www.text, WWWUtility.GetResponseCode(www));
			responseAction.Invoke(result);
		}
	}
}
