/*
 * A one-use component that runs a WWW request as a coroutine. Once the request finishes, it passes
 * the body text to success or the error to failed, then destroys its own GameObject.
 */
using System;
using System.Collections;
using MiniJSON;
using UnityEngine;

namespace ZalroTor.AmemberProduct
{
	public class Requester : MonoBehaviour
	{
		public void DoGetRequest(string url, Action<string> success, Action<string> failed)
		{
			Debug.Assert(url != null);
			Debug.Assert(success != null);
			Debug.Assert(failed != null);

			var wwwRequest = new WWW(url);

			StartCoroutine(Request(wwwRequest, success, failed));
		}

		public void DoPostRequest(string url, WWWForm form, Action<string> success, Action<string> failed)
		{
			Debug.Assert(url != null);
			Debug.Assert(form != null);
			Debug.Assert(success != null);
			Debug.Assert(failed != null);

			var wwwRequest = new WWW(url, form);
			StartCoroutine(Request(wwwRequest, success, failed));
		}

		IEnumerator Request(WWW wwwRequest, Action<string> success, Action<string> failed)
		{
			yield return wwwRequest;

			// A null error means success. Otherwise only the error text is passed on, not the
			// body.
			if (wwwRequest.error == null)
				success(wwwRequest.text);
			else
				failed(wwwRequest.error);

			// @Note: Remove request object here because we don't need it anymore!
			Destroy(gameObject);
		}

	}
}
