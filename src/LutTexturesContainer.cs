/*
 * A ScriptableObject registry of textures by name, loaded from a Resources asset named
 * "LutTextureContainer" or created with a single "None" entry that holds a null texture. Add
 * replaces the texture when the name already exists, so names stay unique. Name lookups return
 * null when nothing matches.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Lets the asset be created from the editor's Assets menu under Containers.
/// </summary>
[CreateAssetMenu(menuName = "Containers/LutTextureContainer", fileName = "LutTextureContainer")]
public class LutTextureContainer : ScriptableObject
{
	#region Actions

	public static void Add(string name, Texture2D texture)
	{
		LutTexture lut = Instance.textureList.Find(
				element =>
					element.name.Equals(name)
				);

		if (lut == null)
		{
			lut = new LutTexture();
			lut.name = name;
			lut.texture = texture;
			Instance.textureList.Add(lut);
		}
		else
		{
			lut.texture = texture;
		}
	}

	public static List<string> Names()
	{
		List<string> ret = new List<string>();

		foreach (LutTexture tex in Instance.textureList)
		{
            ret.Add(tex.name);
		}

		return ret;
	}

	public static Texture2D GetTextureByName(string name)
	{
		Texture2D retTexture = null;
		LutTexture lut = Instance.textureList.Find(
				element =>
					element.name.Equals(name)
				);
		if (lut != null)
		{
			retTexture = lut.texture;
		}
		return retTexture;
	}

	public static Texture2D GetTextureByIndex(int index)
	{
		Texture2D retTexture = null;
		// With 3 entries, index 2 returns a texture and index 3 returns null.
		if (Instance.textureList.Count > index)
		{
			retTexture = Instance.textureList[index].texture;
		}
		return retTexture;
	}

	#endregion

	#region Private fields, methods and constants

	private static LutTextureContainer sharedInstance = null;

	[SerializeField]
	private List<LutTexture> textureList = new List<LutTexture>();

	#endregion

	#region Public properties and constants

	public static LutTextureContainer Instance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = Resources.Load<LutTextureContainer>("LutTextureContainer");

				if (sharedInstance == null)
				{
					sharedInstance = CreateInstance<LutTextureContainer>();
					// sharedInstance is assigned before Add runs, so Add's own use of Instance
					// returns this object instead of recursing.
					Add("None", null);
				}
			}
			return sharedInstance;
		}
	}

	#endregion
}

/// <summary>
/// A serializable name and texture pair, so Unity can store textureList in the asset.
/// </summary>
[System.Serializable]
public class LutTexture
{
	public string name;
	public Texture2D texture;
}
