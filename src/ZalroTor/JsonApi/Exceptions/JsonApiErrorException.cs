using System;
using JetBrains.Annotations;

namespace ZalroTor.JsonApi.Exceptions
{
	/// <summary>
	/// Used when error object was parsed.
	/// Should be handled when processing a request.
	/// </summary>
	public class JsonApiErrorException: Exception
	{
		const string _UNKNOWN = "Unknown error.";

		/// <summary>
		/// Both arguments may be null. The message falls back as GetErrorMessage describes.
		/// </summary>
		public JsonApiErrorException([CanBeNull] JsonApiError error, [CanBeNull] Exception innerException)
			: base(GetErrorMessage(error), innerException)
		{
			Error = error;
		}

		/// <summary>
		/// The error that was parsed by the json api.
		/// </summary>
		[CanBeNull] public JsonApiError Error { get; private set; }

		[NotNull] static string GetErrorMessage([CanBeNull] JsonApiError error)
		{
			// Uses error.Detail, or "Unknown error." when the error or its Detail is null.
			return (error != null && error.Detail != null) ? error.Detail : _UNKNOWN;
		}
	}
}
