/*
 * Converts between hex color strings and Unity Colors, padding short input and treating an
 * optional fourth byte as alpha.
 */
using UnityEngine;

public class HEXConverter{

	public HEXConverter()
	{

	}

	/// <summary>
	/// Short input is padded on the left: "#FFF" becomes "000FFF", giving red 0, green 15, blue
	/// 255; only a FormatException is caught, which yields white.
	/// </summary>
	public static Color hexToColor(string hex)
	{
		hex = hex.Replace ("#", "");
		hex = CorrectHex (hex);
		byte a = 255;

		try
		{
			byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);

			if (hex.Length == 8)
			{
				a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
			}

			return new Color32(r, g, b, a);
		}
		catch(System.FormatException ex)
		{
			Debug.Log("FromatException!!! " + ex.Message);
			return Color.white;
		}
	}

	/// <summary>
	/// Alpha is dropped and channels truncate: 0.5 becomes 127, written "7F".
	/// </summary>
	public static string colorToHex(Color c)
	{
		return string.Format("{0:X2}{1:X2}{2:X2}", (int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255));
	}

	private static string CorrectHex(string hex)
	{
		if (hex.Length < 6)
		{
			hex = new string('0', 6 - hex.Length) + hex;
		}
		
		return hex;
	}
}
