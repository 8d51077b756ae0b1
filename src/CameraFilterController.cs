/*
 * Keeps the image-effect components that are added at runtime to the background camera. It creates
 * them by type name through reflection and sets their public fields from the matching filter
 * settings. installFilter and deinstallFilter pair this component work with adding or removing the
 * same name on the timeline list. ImplementFilter copies every stored field value when a component
 * is created, and dataChanged, subscribed in Start, copies a single changed field afterwards. Each
 * entry pairs the component with an optional cloned blend camera, and CheckFilterVisibility
 * switches entries on or off from their timeline range at a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityEngine.UI;


public class CameraFilterController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest awakened instance; other code reaches the controller through it.
	/// </summary>
	public static CameraFilterController sharedInstance;

	/// <summary>
	/// One entry per installed filter. Lookups compare each component's runtime type, so Find and
	/// FindIndex only ever reach the first entry of a given type.
	/// </summary>
	private List<ImplementedFilter> implementedFilters;


	public void Awake()
	{
		// The list is created in Awake, which Unity runs before any Start, so ImplementFilter
		// calls made from Start methods find it ready.
		sharedInstance = this;
		implementedFilters = new List<ImplementedFilter>();
	}

	public void Start()
	{
		// This dereferences FilterSettingsContainer.sharedInstance, so that instance must already
		// be set. From then on, each settings change calls dataChanged with the changed field and
		// the filter name.
		FilterSettingsContainer.sharedInstance.onSettingsChanged += dataChanged;
	}

	/// <summary>
	/// filterName must be both a type name that Type.GetType can resolve and the filterName of an
	/// entry in the settings full list, or no component is created; the timeline effect is added
	/// either way.
	/// </summary>
	public void installFilter(string filterName)
	{
		Debug.LogWarning("install filter :" + filterName);
		ImplementFilter(filterName);
		ProjectSettingsController.Instance.timeLineListController.AddEffect(filterName);
	}

	/// <summary>
	/// Reverse of installFilter: it destroys the first component of that type together with its
	/// blend camera, then removes the timeline effect.
	/// </summary>
	public void deinstallFilter(string filterName)
	{
		Debug.LogWarning("deinstall filter :" + filterName);
		RemoveFilter(filterName);
		ProjectSettingsController.Instance.timeLineListController.RemoveEffect(filterName);
	}

	public void dataChanged(FilterFieldDescription field, string filterName)
	{
		Debug.Log("data changed in filter:" + filterName + ", fieldName:" + field.fieldName);

		// filterName doubles as the type name. A change for a filter that has no installed
		// component finds no entry and is ignored.
		Type filterType = Type.GetType(filterName);
		ImplementedFilter implementedFilter = implementedFilters.Find((ImplementedFilter element) => { return element.script.GetType() == filterType; });
		if (implementedFilter != null)
		{
			FieldInfo fieldProp = filterType.GetField(field.fieldName);
			// The field's declared type name is mapped to a FilterFieldType, and only the matching
			// current value of the description is boxed into the component's field.
			switch (FilterFieldDescription.typeFromString(fieldProp.FieldType.ToString()))
			{
				case FilterFieldType.Float:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentFloatValue);
					}
					break;
				case FilterFieldType.Int:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentIntValue);
					}
					break;
				case FilterFieldType.Vector2:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentVector2Value);
					}
					break;
				case FilterFieldType.Vector3:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentVector3Value);
					}
					break;
				case FilterFieldType.Color:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentColorValue);
					}
					break;
				case FilterFieldType.Enum:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentEnumValue);
					}
					break;
				case FilterFieldType.Boolean:
					{
						fieldProp.SetValue(implementedFilter.script, field.currentBooleanValue);
					}
					break;
				case FilterFieldType.Texture2D:
					{
						// Texture fields are handled only for filters whose name contains Lut_.
						// The texture is looked up by its stored name, assigned, and then passed
						// to the component's public Convert method, found by reflection.
						if (filterName.Contains("Lut_"))
						{
							Texture2D texture = LutTextureContainer.GetTextureByName(field.currentTexture2DValue);
							fieldProp.SetValue(implementedFilter.script, texture);

							Type type = implementedFilter.script.GetType();
							MethodInfo method = type.GetMethod("Convert");
							method.Invoke(implementedFilter.script, new object[] { texture });
						}
						else
						{
							Debug.LogWarningFormat("No have dataChanged handler for filed {0} in effect {1} ", fieldProp.Name, filterName);
						}
					}
					break;
			}
		}
	}

	public void EnableImplementedFilters(bool isEnable)
	{
		foreach (var implementedFilter in implementedFilters)
		{
			implementedFilter.Enable(isEnable);
		}
	}

	/// <summary>
	/// Adds the component for filterName to the background camera and seeds each public,
	/// non-static, serialisable field from the description with the same field name. Returns
	/// without doing anything when no settings entry has that name.
	/// </summary>
	public void ImplementFilter(string filterName)
	{
		List<FilterSettings> fullList = FilterSettingsContainer.sharedInstance.fullList;
		FilterSettings filterSettings = fullList.Find((FilterSettings element) => { return element.filterName.Equals(filterName); });

		if (filterSettings != null)
		{
			ImplementedFilter implementedFilter = new ImplementedFilter();

			Type type = Type.GetType(filterName);
			MonoBehaviour script = (MonoBehaviour)CameraController.Instance.BackgroundCamera.gameObject.AddComponent(type);

			// GetFields with no binding flags returns public fields, static ones included; the
			// check below then skips static and NonSerialized fields.
			FieldInfo[] fieldInfos = type.GetFields();
			foreach (FieldInfo fieldInfo in fieldInfos)
			{
				if (!fieldInfo.IsPublic || fieldInfo.IsStatic || fieldInfo.IsNotSerialized)
					continue;

				// Matching is by exact field name against the descriptions of this filter's
				// settings only.
				FilterFieldDescription fieldDescription = filterSettings.fieldDescriptions.Find((FilterFieldDescription element) => { return element.fieldName.Equals(fieldInfo.Name); });

				switch (FilterFieldDescription.typeFromString(fieldInfo.FieldType.ToString()))
				{
					case FilterFieldType.Float:
						{
							fieldInfo.SetValue(script, fieldDescription.currentFloatValue);
						}
						break;
					case FilterFieldType.Int:
						{
							fieldInfo.SetValue(script, fieldDescription.currentIntValue);
						}
						break;
					case FilterFieldType.Vector2:
						{
							fieldInfo.SetValue(script, fieldDescription.currentVector2Value);
						}
						break;
					case FilterFieldType.Vector3:
						{
							fieldInfo.SetValue(script, fieldDescription.currentVector3Value);
						}
						break;
					case FilterFieldType.Color:
						{
							fieldInfo.SetValue(script, fieldDescription.currentColorValue);
						}
						break;
					case FilterFieldType.Enum:
						{
							fieldInfo.SetValue(script, fieldDescription.currentEnumValue);
						}
						break;
					case FilterFieldType.Boolean:
						{
							fieldInfo.SetValue(script, fieldDescription.currentBooleanValue);
						}
						break;
					case FilterFieldType.Texture2D:
						{
							if (filterName.Contains("Lut_"))
							{
								Texture2D texture = LutTextureContainer.GetTextureByName(fieldDescription.currentTexture2DValue);
								fieldInfo.SetValue(script, texture);

								Type scriptType = script.GetType();
								MethodInfo method = scriptType.GetMethod("Convert");
								method.Invoke(script, new object[] { texture });
							}
							else
							{
								Debug.LogWarningFormat("No have ImplementFilter handler for filed {0} in effect {1} ", fieldInfo.Name, filterName);
							}
						}
						break;
					default:
						{
							//check for blend camera
							if (fieldInfo.FieldType.ToString().Equals("UnityEngine.Camera"))
							{
								// Each filter gets its own clone of the shared blend camera. The
								// clone is parented to the background camera with the same
								// position and rotation and unit scale, so it moves with that
								// camera.
								implementedFilter.blendCamera = Camera.Instantiate(CameraController.Instance.BlendCamera);
								implementedFilter.blendCamera.transform.parent = CameraController.Instance.BackgroundCamera.transform;
								implementedFilter.blendCamera.transform.position = CameraController.Instance.BackgroundCamera.transform.position;
								implementedFilter.blendCamera.transform.rotation = CameraController.Instance.BackgroundCamera.transform.rotation;
								implementedFilter.blendCamera.transform.localScale = Vector3.one;
								fieldInfo.SetValue(script, implementedFilter.blendCamera);

								// The clone takes the background camera's colour but keeps its own
								// alpha, the same rule SetBlendCameraColor applies later.
								Color backgroundColor = CameraController.Instance.BackgroundCamera.backgroundColor;
								backgroundColor.a = implementedFilter.blendCamera.backgroundColor.a;
								implementedFilter.blendCamera.backgroundColor = backgroundColor;
							}
						}
						break;
				}
			}


			// The entry is stored only after all fields are set. It starts enabled only while
			// GameController.Instance.IsPlay is true.
			implementedFilter.script = script;
			implementedFilters.Add(implementedFilter);

			implementedFilter.Enable(GameController.Instance.IsPlay);
		}
	}

	/// <summary>
	/// Gives every blend camera the new RGB while each keeps its own alpha. Color is a struct, so
	/// color is a local copy and the caller's value is untouched.
	/// </summary>
	internal void SetBlendCameraColor(Color color)
	{
		foreach (var item in implementedFilters)
		{
			if (item.blendCamera != null)
			{
				color.a = item.blendCamera.backgroundColor.a;
				item.blendCamera.backgroundColor = color;
			}
		}
	}

	public void RemoveFilter(string filterName)
	{
		Type type = Type.GetType(filterName);
		// Only the first entry whose component type matches is removed; an unknown name leaves the
		// list unchanged.
		int index = implementedFilters.FindIndex((ImplementedFilter element) => { return element.script.GetType() == type; });
		if (index >= 0)
		{
			// DestroyImmediate removes the component, and the blend camera's whole GameObject, at
			// once rather than at the end of the frame, before the entry leaves the list.
			GameObject.DestroyImmediate(implementedFilters[index].script);
			if (implementedFilters[index].blendCamera != null)
			{
				GameObject.DestroyImmediate(implementedFilters[index].blendCamera.gameObject);
			}
			implementedFilters.RemoveAt(index);
		}
	}

	/// <summary>
	/// Enables a filter only when its range is longer than Mathf.Epsilon and time lies within it,
	/// both ends included with epsilon tolerance. For a range of 2 to 5: time 5 gives 5 - 5 = 0,
	/// which is below epsilon, so the filter is enabled. Time 1.9 gives -0.1, which is not above
	/// -epsilon, so it is disabled. A range of 3 to 3 is always disabled.
	/// </summary>
	internal void CheckFilterVisibility(float time)
	{
		foreach (var item in implementedFilters)
		{
			// Ranges are keyed by the component's full type name, which is what Type.ToString
			// returns.
			var range = ProjectSettingsController.Instance.data.effectTimeLines[item.script.GetType().ToString()];
			item.Enable(range.maxValue - range.minValue > Mathf.Epsilon && ((time - range.minValue) > -Mathf.Epsilon) && ((time - range.maxValue) < Mathf.Epsilon));
		}
	}
}

/// <summary>
/// Pairs an added effect component with the blend camera cloned for it, if any.
/// </summary>
public class ImplementedFilter
{
	public MonoBehaviour script;
	public Camera blendCamera;

	/// <summary>
	/// Switches the component's enabled flag and the blend camera's GameObject together. Either one
	/// may be null, or destroyed, which Unity's null comparison treats as null, and is then
	/// skipped.
	/// </summary>
	public void Enable(bool isEnable)
	{
		if (script != null)
		{
			script.enabled = isEnable;
		}

		if (blendCamera != null)
		{
			blendCamera.gameObject.SetActive(isEnable);
		}
	}
}
