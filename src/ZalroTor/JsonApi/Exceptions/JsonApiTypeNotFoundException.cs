using System;

namespace ZalroTor.JsonApi.Exceptions
{
	/// <summary>
	/// Should be thrown when binded type was not found.
	/// </summary>
	public class JsonApiTypeNotFoundException: Exception
	{
		/// <summary>
		/// Thrown by JsonApi when no class carries a JsonApiTypeAttribute with the resource's type
		/// name.
		/// </summary>
		public JsonApiTypeNotFoundException(string message)
			: base(message)
		{
		}
	}
}
