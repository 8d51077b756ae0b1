/*
 * Parses a user response into UserInfo or RequestError and sets Status. A 500 always takes the
 * error path, and each parser clears the other field.
 */
namespace API
{
	using UnityEngine;
	using System;

	public class UserData
	{
		public string Status;
		public UserInfo UserInfo;
		public RequestError Error;

		public UserData(string response, int code)
		{
			switch (code)
			{
				case 200:
					// Spaces are not stripped here, so the body must contain {"errors":[{ exactly,
					// with no spaces.
					if (response.Contains("{\"errors\":[{"))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
				case 500:
					ErrorParse(response);
					break;
				default:
					if (response.Contains("{\"errors\":[{"))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
			}
		}

		private void SuccessParse(string response)
		{
			Status = "Ok";
			UserInfo = JsonUtility.FromJson<UserInfo>(response);
			Error = null;
		}

		private void ErrorParse(string response)
		{
			Status = "Error";
			Error = JsonUtility.FromJson<RequestError>(response);
			UserInfo = null;
		}
	}
}
