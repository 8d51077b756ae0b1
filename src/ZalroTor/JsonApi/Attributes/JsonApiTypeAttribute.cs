using System;
using JetBrains.Annotations;

namespace ZalroTor.JsonApi.Attributes
{
	/// <summary>
	/// Marks a type as a json type.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Class,
		AllowMultiple = true,
		Inherited = false)]
	public class JsonApiTypeAttribute: Attribute
	{
		/// <summary>
		/// Not inherited, so subclasses need their own attribute. If two classes use one name, the
		/// class scanned last wins.
		/// </summary>
		public JsonApiTypeAttribute([NotNull] string typeName)
		{
			TypeName = typeName;
		}

		/// <summary>
		/// The name of the json resource object that should be binded to a csharp type.
		/// </summary>
		[NotNull] public string TypeName { get; private set; }
	}
}
