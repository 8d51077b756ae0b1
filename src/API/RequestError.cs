/*
 * Shape of an API errors list, with a helper that joins its messages.
 */
namespace API
{
	using System;

	[Serializable]
	public class RequestError
	{
		public error[] errors;

		[Serializable]
		public class error
		{
			public int code;
			public string error_code;
			public string message;
		}

		public string GetErrorMessages()
		{
			string result = "";

			foreach (error err in errors)
			{
				// Every message gets a trailing newline: messages A and B give A, newline, B,
				// newline; an empty array gives "".
				result += err.message + "\n";
			}

			return result;
		}
	}
}
