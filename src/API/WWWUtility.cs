namespace API
{
	using UnityEngine;

	public static class WWWUtility
	{
		/// <summary>
		/// The HTTP status code from the "STATUS" header, e.g. "HTTP/1.1 200 OK" gives 200; 0 when
		/// the header is missing (no reply) or has no code.
		/// </summary>
		public static int GetResponseCode(WWW www)
		{
			string status;
			int code;

			if (!www.responseHeaders.TryGetValue("STATUS", out status))
				return 0;

			string[] parts = status.Split(' ');
			return parts.Length > 1 && int.TryParse(parts[1], out code) ? code : 0;
		}
	}
}
