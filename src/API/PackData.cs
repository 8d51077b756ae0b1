/*
 * Turns a single-pack response into a parsed Pack or a RequestError and sets Status to "Ok" or
 * "Error".
 */
namespace API
{
	using UnityEngine;
	using System;

	[Serializable]
	public class PackData
	{
		public string Status;
		public Pack Pack;
		public RequestError Error;

		public PackData(string response, int code)
		{
			switch (code)
			{
				case 200:
					if (response.Replace(" ", "").Contains("\"errors\":["))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
				case 500:
					// A 500 is always parsed as an error, without checking the body for the errors
					// marker.
					ErrorParse(response);
					break;
				default:
					if (response.Replace(" ", "").Contains("\"errors\":["))
						ErrorParse(response);
					else
						SuccessParse(response);
					break;
			}
		}

		public void SuccessParse(string response)
		{
			Status = "Ok";
			Pack = JsonUtility.FromJson<Pack>(response);
		}
		
		public void ErrorParse(string response)
		{
			Status = "Error";
			Error = JsonUtility.FromJson<RequestError>(response);

		}
	}

	/// <summary>
	/// Matches a response whose top-level data key holds one pack record.
	/// </summary>
	[System.Serializable]
	public class Pack
	{
		public PacksData data;
	}
}
