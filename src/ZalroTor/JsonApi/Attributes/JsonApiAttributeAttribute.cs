using System;
using JetBrains.Annotations;

namespace ZalroTor.JsonApi.Attributes
{
	/// <summary>
	/// Marks a field or a property as a json attribute.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Property
			| AttributeTargets.Field,
		AllowMultiple = true)]
	public class JsonApiAttributeAttribute: Attribute
	{
		/// <summary>
		/// AllowMultiple lets one member map several json names. Each name uses its own comparison,
		/// e.g. OrdinalIgnoreCase lets "Name" match "name".
		/// </summary>
		public JsonApiAttributeAttribute(
			[NotNull] string name,
			StringComparison comparison = StringComparison.Ordinal)
		{
			Name = name;
			Comparison = comparison;
		}

		/// <summary>
		/// The name of the json field that will be mapped.
		/// </summary>
		[NotNull] public string Name { get; private set; }

		/// <summary>
		/// What kind of comparison do we want for matching the json field names.
		/// <code>StringComparison.Ordinal</code> by default.
		/// </summary>
		public StringComparison Comparison { get; private set; }
	}
}
