/*
 * Builds a GET query from the key and the escaped credentials, then hands it to a fresh Requester.
 * The outcome goes to the static AuthOk and AuthFailed callbacks, which must be assigned before
 * any request. A reply whose ok is true yields its subscriptions map. Otherwise the message key,
 * then msg, becomes the error text.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

namespace ZalroTor.AmemberProduct
{
	public static class AmemberController
	{
		static readonly DateTime _timeZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		const string _REQUEST_URL_FORM = @"https://account.membership.example/in/api/check-access/by-login-pass-ip?_key={0}&login={1}&pass={2}";
		const string _APIKEY = "YOUR_API_KEY";

		public static Action<Dictionary<string, object>> AuthOk;
		public static Action<string> AuthFailed;

		static Requester CreateRequester()
		{
			GameObject go = new GameObject();
			var requester = go.AddComponent<Requester>();

			return requester;
		}

		public static void RequestAmamberProduct(string login, string pass)
		{
			// A null login or password becomes an empty string. Escaping keeps characters such as
			// & from splitting the query; for example, a&b is sent as a%26b.
			string urlQuery = string.Format(_REQUEST_URL_FORM, _APIKEY,
				Uri.EscapeDataString(login ?? string.Empty),
				Uri.EscapeDataString(pass ?? string.Empty));

			CreateRequester().DoGetRequest(urlQuery, ResponseReceived, RequestFailed);
		}


		static void ResponseReceived(string response)
		{
			try
			{
				var dict = (Dictionary<string, object>)Json.Deserialize(response);

				if ((bool)dict["ok"])
				{
					var subscriptions = (Dictionary<string, object>)dict["subscriptions"];
					AuthOk(subscriptions);
				}
				else
				{
					if (dict.ContainsKey("message"))
						AuthFailed((string)dict["message"]);
					else if (dict.ContainsKey("msg"))
						AuthFailed((string)dict["msg"]);
					else
						AuthFailed("Unknown format of response \"" + response + "\"");
				}
			}
			catch (Exception e)
			{
				// A failed cast or lookup, such as a missing ok key or a reply that is not an
				// object, is only logged, and neither callback runs.
				Debug.LogException(e);
			}
		}

		static void RequestFailed(string errorMessage)
		{
			AuthFailed(errorMessage);
		}
	}
}
