using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using ZalroTor.JsonApi.Attributes;
using ZalroTor.JsonApi.Exceptions;

namespace ZalroTor.JsonApi
{
	public static class JsonApi
	{
		const string _INVALID_JSON_OBJECT = "Invalid json object.";
		const string _NOT_JSON = "Failed to parse a string as a json.";
		const string _INVALID_ERROR_OBJECT = "Error objects MUST be returned as an array keyed by errors in the top level of a JSON API document.";
		const string _NOT_ERROR_OBJECT = "The entity must be an error object.";
		const string _NOT_RESOURCE_OBJECT = "Data must be a valid a resource object.";
		const string _TYPE_IS_MISSING = "A resource object MUST contain 'type'.";
		const string _LACK_OF_BINDINGS = "No binding for 'name' was found.";
		const string _INVALID_ATTRIBUTE_OBJECT = "The value of the attributes key MUST be an object (an attributes object).";

		/// <summary>
		/// Came from json api type name to csharp type.
		/// </summary>
		static IDictionary<string, Type> _bindings;
		/// <summary>
		/// Built once on first access by scanning every type in every loaded assembly. Assemblies
		/// loaded afterwards are not seen.
		/// </summary>
		static IDictionary<string, Type> Bindings
		{
			get
			{
				if (_bindings == null)
				{
					var bindings = new Dictionary<string, Type>();

					Type attributeType = typeof(JsonApiTypeAttribute);
					foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
					{
						foreach (var type in assembly.GetTypes())
						{
							// inherit false matches Inherited = false on JsonApiTypeAttribute.
							var attrs = (JsonApiTypeAttribute[])type.GetCustomAttributes(attributeType, false);
							foreach (var attr in attrs)
							{
								bindings[attr.TypeName] = type;
							}
						}
					}

					_bindings = bindings;
				}

				return _bindings;
			}
		}

		/// <summary>
		/// Parses a string as a root JSON API document (a.k.a. a top level).
		/// The function throws an exceptions if parsing fails.
		/// A string should be a valid json object.
		/// </summary>
		/// <usage>
		///	var document = JsonApi.ParseDocument(json);
		///	</usage>
		/// <param name="json">The json string.</param>
		/// <returns>A parsed json api document.</returns>
		[NotNull]
		public static JsonApiDocument ParseDocument([NotNull] string json)
		{
			// Whitespace-only input is rejected the same way as an empty string.
			json = json.Trim();
			if (json.Length == 0)
				throw new JsonApiInvalidDataException(_INVALID_JSON_OBJECT);

			// Unparsable text and non-object top levels, such as an array, both give null here.
			var dict = MiniJSON.Json.Deserialize(json) as IDictionary<string, object>;
			if (dict == null)
				throw new JsonApiInvalidDataException(_NOT_JSON);


			IList<JsonApiResource> primaryData = null;
			// "data", "errors" and "meta" are all optional, and absent ones stay null. "data":
			// null gives an empty list, not null.
			if (dict.ContainsKey("data"))
				primaryData = ParsePrimaryData(dict["data"]);

			IList<JsonApiError> errors = null;
			if (dict.ContainsKey("errors"))
			{
				// A non-array "errors" throws. By contrast, a non-object "meta" silently becomes
				// null.
				var errorsList = dict["errors"] as IList<object>;
				if (errorsList == null)
					throw new JsonApiInvalidDataException(_INVALID_ERROR_OBJECT);

				errors = ParseErrors(errorsList);
			}

			IDictionary<string, object> meta = null;
			if (dict.ContainsKey("meta"))
				meta = dict["meta"] as IDictionary<string, object>;

			return new JsonApiDocument(
				primaryData,
				errors,
				meta);
		}


		/// <summary>
		/// Never returns null. Json null gives an empty list, a single object gives one element,
		/// and an array gives one element per item.
		/// </summary>
		[NotNull]
		static IList<JsonApiResource> ParsePrimaryData([CanBeNull] object data)
		{
			// Create a new list or assigned one may return a null reference.
			// We want to avoid it because json spec allows to return 'null'.
			var primaryData = new List<JsonApiResource>();
			if (data != null)
			{
				var dataList = data as IList<object>;
				if (dataList == null)
					primaryData.Add(ParseResource(data));
				else
					primaryData.AddRange(dataList.Select<object, JsonApiResource>(ParseResource));
			}

			return primaryData;
		}

		[NotNull]
		static IList<JsonApiError> ParseErrors([NotNull] IEnumerable<object> errors)
		{
			var errorsList = new List<JsonApiError>();

			foreach (var item in errors)
			{
				// Every element must be an object. Its keys map directly onto JsonApiError, with
				// no "attributes" wrapper.
				var errorData = item as IDictionary<string, object>;
				if (errorData == null)
					throw new JsonApiInvalidDataException(_NOT_ERROR_OBJECT);

				var error = new JsonApiError();

				ParseAttributes(errorData, error, error.GetType());

				errorsList.Add(error);
			}

			return errorsList;
		}

		[NotNull]
		static JsonApiResource ParseResource([NotNull] object data)
		{
			var resourceData = data as IDictionary<string, object>;
			if (resourceData != null)
				return ParseResource(resourceData);

			throw new JsonApiInvalidDataException(_NOT_RESOURCE_OBJECT);
		}

		[NotNull]
		static JsonApiResource ParseResource([NotNull] IDictionary<string, object> data)
		{
			// "type" must be a string. Any other value counts as missing.
			var type = data.ContainsKey("type") ?
				data["type"] as string : null;
			if (type == null)
				throw new JsonApiInvalidDataException(_TYPE_IS_MISSING);

			var jsonType = GetType(type);

			// The bound class needs a parameterless constructor.
			var resource = Activator.CreateInstance(GetType(type));

			// "attributes" is optional, but if present it must be an object, or ParseAttributes
			// throws.
			if (data.ContainsKey("attributes"))
				ParseAttributes(data["attributes"] as IDictionary<string, object>, resource, jsonType);

			// A non-string id, e.g. the number 5, becomes null.
			var id = data.ContainsKey("id") ? data["id"] as string : null;

			return new JsonApiResource(id, type, resource);
		}

		/// <summary>
		/// Returns a bind type for <code>name</code>.
		/// If there is no bind exceptins will be thrown.
		/// </summary>
		/// <param name="name">Json api type name attribute.</param>
		/// <returns>A bind type for name.</returns>
		[NotNull]
		static Type GetType([NotNull] string name)
		{
			if (!Bindings.ContainsKey(name))
				throw new JsonApiTypeNotFoundException(_LACK_OF_BINDINGS);

			return Bindings[name];
		}

		public static void ParseAttributes(
			[CanBeNull] IDictionary<string, object> attributes,
			[NotNull] object obj,
			[NotNull] Type type)
		{
			// A non-object "attributes" value also arrives here as null through the as-cast.
			if (attributes == null)
				throw new JsonApiInvalidDataException(_INVALID_ATTRIBUTE_OBJECT);

			foreach (var attribute in attributes)
			{
				// Names that match no member are ignored.
				ParseSingleAttribute(attribute.Key, attribute.Value, obj, type);
			}
		}

		/// <summary>
		/// Tries to set a value by using <code>JsonApiAttributeAttribute</code>.
		/// If field or property with the attribute is not found there
		/// will be tried to atempt to set matching lazy fields.
		/// </summary>
		/// <param name="name">Incoming json attributes name.</param>
		/// <param name="value">Incoming json attributes value.</param>
		/// <param name="obj">The object that contains the field / property.</param>
		/// <param name="type">The object type that will be used as a mapping table.</param>
		static void ParseSingleAttribute(
			string name,
			object value,
			[NotNull] object obj,
			Type type)
		{
			// Explicit mappings come first, with fields (public or not) before public properties.
			// The first matching member wins, and the lazy fallback is then skipped.
			FieldInfo[] fields = type
				.GetFields(BindingFlags.IgnoreCase
				| BindingFlags.Instance
				| BindingFlags.Public
				| BindingFlags.NonPublic
				| BindingFlags.SetField);
			foreach (var field in fields)
			{
				var mappings = (JsonApiAttributeAttribute[])field.GetCustomAttributes(
					typeof(JsonApiAttributeAttribute), true);

				// Each mapping uses its own comparison, Ordinal by default, so "Name" does not
				// match a mapping of "name".
				if (!mappings.Any(mapping => 
					name.Equals(mapping.Name, mapping.Comparison)))
					continue;

				SetValue(value, field, obj);
				return;
			}

			PropertyInfo[] props = type
				.GetProperties(BindingFlags.IgnoreCase
				| BindingFlags.Instance
				| BindingFlags.Public
				| BindingFlags.SetProperty);
			foreach (var prop in props)
			{
				var mappings = (JsonApiAttributeAttribute[])prop.GetCustomAttributes(
					typeof(JsonApiAttributeAttribute), true);

				if (!mappings.Any(mapping =>
					name.Equals(mapping.Name, mapping.Comparison)))
					continue;

				SetValue(value, prop, obj);
				return;
			}

			// Lazy parsing.
			ParseLazyAttribute(name, value, obj, type);
		}

		/// <summary>
		/// Will be called when we want to parse a field that did
		/// not have <code>JsonApiAttributeAttribute</code> attributes.
		/// </summary>
		/// <param name="name">Incoming json attributes name.</param>
		/// <param name="value">Incoming json attributes value.</param>
		/// <param name="obj">The object that contains the field.</param>
		/// <param name="type">The object type that will be used as a mapping table.</param>
		static void ParseLazyAttribute(
			string name,
			object value,
			[NotNull] object obj,
			Type type)
		{
			// The fallback order is: a field with the same name ignoring case, then a non-public
			// field with an underscore prefix (e.g. "detail" to "_detail"), then a writable public
			// property.
			var field = type.GetField(name,
				BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.SetField)
				// WARNING: May be unsecure.
				?? type.GetField("_" + name,
					BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetField);
			if (field != null)
			{
				SetValue(value, field, obj);
				return;
			}

			var prop = type.GetProperty(name,
					BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
			// When nothing matches, the value is dropped without an error.
			if (prop != null && prop.CanWrite)
			{
				SetValue(value, prop, obj);
				return;
			}
		}

		/// <summary>
		/// Allows to convert data.
		/// If a field/property has a <code>JsonApiConverterAttribute</code>
		/// the attribute converts the value to the wanted type.
		/// If attribute was not found enums are parsed from strings
		/// and other values are converted with <code>Convert.ChangeType</code>.
		/// </summary>
		/// <param name="value">Represents a deserialized object.</param>
		/// <param name="memberInfo">The object to which the value will be assigned.</param>
		/// <param name="type">The target type.</param>
		/// <returns>An object of <code>type</code></returns>
		static object ConvertValue(object value, [NotNull] MemberInfo memberInfo, [NotNull] Type type)
		{
			// A converter attribute takes precedence over both rules below.
			var attribute = memberInfo.GetCustomAttributes(typeof(JsonApiConverterAttribute), true).FirstOrDefault();
			if (attribute != null)
			{
				return ((JsonApiConverterAttribute)attribute).ChangeType(value, type);
			}
			// Special case: enums are parsed from strings.
			else if (type.IsEnum && value is string)
			{
				string strValue = (string)value;
				// An empty string gives the enum's zero value. Otherwise parsing ignores case,
				// e.g. "active" matches Active, and unknown names throw.
				return string.IsNullOrEmpty(strValue) ? Activator.CreateInstance(type) : Enum.Parse(type, strValue, true);
			}

			// MiniJSON yields long or double for numbers, so 5L becomes 5 for an int member.
			// Nested objects and arrays are not IConvertible, so members receiving them need a
			// converter attribute.
			return Convert.ChangeType(value, type);
		}

		static void SetValue(object value, [NotNull] FieldInfo fieldInfo, object obj)
		{
			fieldInfo.SetValue(obj, ConvertValue(value, fieldInfo, fieldInfo.FieldType));
		}

		static void SetValue(object value, [NotNull] PropertyInfo propertyInfo, object obj)
		{
			propertyInfo.SetValue(obj, ConvertValue(value, propertyInfo, propertyInfo.PropertyType), null);
		}
	}
}
