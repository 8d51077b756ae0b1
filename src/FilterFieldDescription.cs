/*
 * Describes one adjustable parameter of a filter: its value type, limits and defaults set in the
 * Inspector, and current values edited at runtime. typeFromString turns a CLR type name into a
 * FilterFieldType. SaveToObject writes the current values into a string-keyed dictionary, with
 * vectors and colours as nested per-component dictionaries. LoadFromObject reads the same keys
 * back, so the key constants below are the saved format shared by both methods. copyValuesFrom
 * makes a field-by-field copy, and FilterSettings calls it when it duplicates a filter's settings.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

[Serializable]
public class FilterFieldDescription
{
	#region Actions

	/// <summary>
	/// Matches the exact, case-sensitive full type name. For example, "System.Single" gives Float,
	/// while "float" or "System.Double" fall through to the enum check. If that check fails, the
	/// result stays Unknown.
	/// </summary>
	public static FilterFieldType typeFromString(string typeName)
	{
		FilterFieldType ret = FilterFieldType.Unknown;

		if (typeName.Equals("UnityEngine.Color"))
		{
			ret = FilterFieldType.Color;
		}
		else if (typeName.Equals("UnityEngine.Vector2"))
		{
			ret = FilterFieldType.Vector2;
		}
		else if (typeName.Equals("UnityEngine.Vector3"))
		{
			ret = FilterFieldType.Vector3;
		}
		else if (typeName.Equals("System.Single"))
		{
			ret = FilterFieldType.Float;
		}
		else if (typeName.Equals("System.Int32"))
		{
			ret = FilterFieldType.Int;
		}
		else if (typeName.Equals("System.Boolean"))
		{
			ret = FilterFieldType.Boolean;
		}
		else if (typeName.Equals("UnityEngine.Texture2D"))
		{
			ret = FilterFieldType.Texture2D;
		}
		else
		{
			// Type.GetType finds a name that is not assembly-qualified only in the calling
			// assembly and the core library, so an enum defined in another assembly gives null
			// here and the field stays Unknown.
			Type type = Type.GetType(typeName);
			if (type != null && type.IsEnum)
			{
				ret = FilterFieldType.Enum;
			}
		}

		return ret;
	}


	/// <summary>
	/// Copies limits, defaults and current values alike. Vector2, Vector3 and Color are structs, so
	/// the copy gets its own values. The texture is held only as a name string.
	/// </summary>
	public void copyValuesFrom(FilterFieldDescription origin)
	{
		fieldName = origin.fieldName;

		type = origin.type;

		maxFloatValue = origin.maxFloatValue;
		minFloatValue = origin.minFloatValue;
		defaultFloatValue = origin.defaultFloatValue;

		maxIntValue = origin.maxIntValue;
		minIntValue = origin.minIntValue;
		defaultIntValue = origin.defaultIntValue;

		defaultVector2Value = origin.defaultVector2Value;

		defaultVector3Value = origin.defaultVector3Value;

		defaultColorValue = origin.defaultColorValue;

		fieldTypeName = origin.fieldTypeName;

		defaultEnumValue = origin.defaultEnumValue;

		defaultBooleanValue = origin.defaultBooleanValue;

		defaultTexture2DValue = origin.defaultTexture2DValue;

		currentFloatValue = origin.currentFloatValue;
		currentIntValue = origin.currentIntValue;
		currentVector2Value = origin.currentVector2Value;
		currentVector3Value = origin.currentVector3Value;
		currentColorValue = origin.currentColorValue;
		currentEnumValue = origin.currentEnumValue;
		currentBooleanValue = origin.currentBooleanValue;
		currentTexture2DValue = origin.currentTexture2DValue;
	}

	/// <summary>
	/// Every current value is written whatever the field's type, so slots the type does not use
	/// still carry their initial or last values.
	/// </summary>
	public object SaveToObject()
	{
		Dictionary<string, object> ret = new Dictionary<string, object>();

		ret[FLOAT_VALUE_KEY] = currentFloatValue;
		ret[INT_VALUE_KEY] = currentIntValue;
		ret[ENUM_VALUE_KEY] = currentEnumValue;
		ret[BOOL_VALUE_KEY] = currentBooleanValue;
		ret[TEX2D_VALUE_KEY] = currentTexture2DValue;

		ret[VECTOR2_VALUE_KEY] = new Dictionary<string, float>()
		{
			{ X_KEY, currentVector2Value.x },
			{ Y_KEY, currentVector2Value.y },
		};

		ret[VECTOR3_VALUE_KEY] = new Dictionary<string, float>()
		{
			{ X_KEY, currentVector3Value.x },
			{ Y_KEY, currentVector3Value.y },
			{ Z_KEY, currentVector3Value.z },
		};

		ret[COLOR_VALUE_KEY] = new Dictionary<string, float>()
		{
			{ RED_KEY, currentColorValue.r },
			{ GREEN_KEY, currentColorValue.g },
			{ BLUE_KEY, currentColorValue.b },
			{ ALFA_KEY, currentColorValue.a },
		};

		return ret;
	}

	/// <summary>
	/// obj must be a Dictionary&lt;string, object&gt;, or the cast throws. The parameter is then
	/// reused as the out slot for each lookup. A missing key leaves that current value as it was.
	/// Convert accepts other numeric types, such as a double 0.5 becoming 0.5f. Convert.ToInt32 on
	/// a double rounds to the nearest even number, so 2.5 gives 2 and 3.5 gives 4.
	/// </summary>
	public void LoadFromObject(object obj)
	{
		Dictionary<string, object> dict = (Dictionary<string, object>)obj;

		if (dict.TryGetValue(FLOAT_VALUE_KEY, out obj))
		{
			currentFloatValue = Convert.ToSingle(obj);
		}

		if (dict.TryGetValue(INT_VALUE_KEY, out obj))
		{
			currentIntValue = Convert.ToInt32(obj);
		}

		if (dict.TryGetValue(ENUM_VALUE_KEY, out obj))
		{
			currentEnumValue = Convert.ToInt32(obj);
		}

		if (dict.TryGetValue(BOOL_VALUE_KEY, out obj))
		{
			currentBooleanValue = Convert.ToBoolean(obj);
		}

		if (dict.TryGetValue(TEX2D_VALUE_KEY, out obj))
		{
			currentTexture2DValue = Convert.ToString(obj);
		}

		// The vector is replaced only when every component key is present. A sub-dictionary with
		// only "x" leaves the whole vector unchanged. The Vector3 and Color blocks below follow
		// the same rule.
		if (dict.TryGetValue(VECTOR2_VALUE_KEY, out obj))
		{
			Dictionary<string, object> subdict = (Dictionary<string, object>)obj;
			object xValue, yValue;

			if (subdict.TryGetValue(X_KEY, out xValue) &&
				subdict.TryGetValue(Y_KEY, out yValue))
			{
				currentVector2Value = new Vector2(Convert.ToSingle(xValue), Convert.ToSingle(yValue));
			}
		}

		if (dict.TryGetValue(VECTOR3_VALUE_KEY, out obj))
		{
			Dictionary<string, object> subdict = (Dictionary<string, object>)obj;
			object xValue, yValue, zValue;

			if (subdict.TryGetValue(X_KEY, out xValue) &&
				subdict.TryGetValue(Y_KEY, out yValue) &&
				subdict.TryGetValue(Z_KEY, out zValue))
			{
				currentVector3Value = new Vector3(Convert.ToSingle(xValue), Convert.ToSingle(yValue), Convert.ToSingle(zValue));
			}
		}

		if (dict.TryGetValue(COLOR_VALUE_KEY, out obj))
		{
			Dictionary<string, object> subdict = (Dictionary<string, object>)obj;
			object redValue, greenValue, blueValue, alfaValue;

			if (subdict.TryGetValue(RED_KEY, out redValue)
				&& subdict.TryGetValue(GREEN_KEY, out greenValue)
				&& subdict.TryGetValue(BLUE_KEY, out blueValue)
				&& subdict.TryGetValue(ALFA_KEY, out alfaValue))
			{
				currentColorValue = new Color(Convert.ToSingle(redValue), Convert.ToSingle(greenValue), Convert.ToSingle(blueValue), Convert.ToSingle(alfaValue));
			}
		}
	}

	#endregion

	#region Private fields, methods and constants
	/// <summary>
	/// These strings are the saved format. Renaming one makes LoadFromObject skip that value in
	/// data saved earlier.
	/// </summary>
	private const string FLOAT_VALUE_KEY = "floatValue";
	private const string INT_VALUE_KEY = "intValue";
	private const string ENUM_VALUE_KEY = "enumValue";
	private const string BOOL_VALUE_KEY = "boolValue";
	private const string TEX2D_VALUE_KEY = "textureName";
	private const string VECTOR2_VALUE_KEY = "vector2Value";
	private const string VECTOR3_VALUE_KEY = "vector3Value";
	private const string COLOR_VALUE_KEY = "colorValue";

	private const string X_KEY = "x";
	private const string Y_KEY = "y";
	private const string Z_KEY = "z";
	private const string RED_KEY = "r";
	private const string GREEN_KEY = "g";
	private const string BLUE_KEY = "b";
	private const string ALFA_KEY = "a";
	#endregion

	#region Inspector settings

	// Name of field in filter. It have to be same.
	public string fieldName = "";
	/// <summary>
	/// Selects which default/current pair FilterSettings.FillCurrentValuesAsDefault resets and
	/// which prefab FilterSettingsController instantiates for this field.
	/// </summary>
	public FilterFieldType type = FilterFieldType.Float;
	/// <summary>
	/// By default the limits span the whole range of float and of int.
	/// </summary>
	public float maxFloatValue =  float.MaxValue;
	public float minFloatValue = float.MinValue;
	public float defaultFloatValue = 0;

	public int maxIntValue =  int.MaxValue;
	public int minIntValue = int.MinValue;
	public int defaultIntValue = 0;

	public Vector2 defaultVector2Value = Vector2.zero;

	public Vector3 defaultVector3Value = Vector3.zero;

	public Color defaultColorValue = Color.black;

	//for enum type
	public string fieldTypeName = "";

	/// <summary>
	/// The underlying integer of a member of the enum named by fieldTypeName.
	/// </summary>
	public int defaultEnumValue = 0;

	public bool defaultBooleanValue = false;

	public string defaultTexture2DValue = "None";

	#endregion

	#region Public fields, properties and constants

	/// <summary>
	/// The current values are not stored by Unity's serializer, so they are runtime state.
	/// FilterSettings.FillCurrentValuesAsDefault seeds them from the defaults above.
	/// </summary>
	[NonSerialized]
	public float currentFloatValue = 0;
	[NonSerialized]
	public int currentIntValue = 0;
	[NonSerialized]
	public Vector2 currentVector2Value = Vector2.zero;
	[NonSerialized]
	public Vector3 currentVector3Value = Vector3.zero;
	[NonSerialized]
	public Color currentColorValue = Color.black;
	[NonSerialized]
	public Int32 currentEnumValue = 0;
	[NonSerialized]
	public bool currentBooleanValue = false;
	[NonSerialized]
	public string currentTexture2DValue = "None";

	#endregion
}
