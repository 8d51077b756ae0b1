using System;

namespace ZalroTor.JsonApi.Attributes
{
	/// <summary>
	/// Should be implemented when we want to have a custom rule of
	/// converting object from json to csharp.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Property
			| AttributeTargets.Field)]
	public abstract class JsonApiConverterAttribute: Attribute
	{
		/// <summary>
		/// Should convert objects from json object to csharp object.
		/// </summary>
		/// <param name="value">The value that we want to convert from json.</param>
		/// <param name="type">The target type of the value.</param>
		/// <returns></returns>
		public abstract object ChangeType(object value, Type type);
	}
}
