/*
 * Turns a packs-fetch response into a result holding either parsed Packs or a RequestError, with
 * Status set to "Ok" or "Error". Every status code runs the same body test.
 */
namespace API
{
	using System;
	using UnityEngine;

	[Serializable]
	public class FetchedPacksData
	{
		public string Status;
		public Packs Packs;
		public RequestError Error;

		public FetchedPacksData(string response, int code)
		{
			switch (code)
			{
				case 200:
					// Spaces are removed before the test, so the errors marker matches with or
					// without spaces around the colon, e.g. "errors": [ is also read as an error.
					if (response.Replace(" ", "").Contains("\"errors\":["))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
				case 500:
					if (response.Replace(" ", "").Contains("\"errors\":["))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
				default:
					if (response.Replace(" ", "").Contains("\"errors\":["))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
			}
		}

		private void SuccessParse(string response)
		{
			Status = "Ok";
			Packs = JsonUtility.FromJson<Packs>(response);
		}

		private void ErrorParse(string response)
		{
			Status = "Error";
			Error = JsonUtility.FromJson<RequestError>(response);
		}
	}
}
