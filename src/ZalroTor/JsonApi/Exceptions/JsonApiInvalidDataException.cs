using System;

namespace ZalroTor.JsonApi.Exceptions
{
	/// <summary>
	/// Should be thrown when some data was lack of required field.
	/// </summary>
	public class JsonApiInvalidDataException: Exception
	{
		/// <summary>
		/// Thrown by JsonApi for empty or non-object documents, a missing type, or non-object
		/// attributes or error entries.
		/// </summary>
		public JsonApiInvalidDataException(string message)
			: base(message)
		{
		}
	}
}
