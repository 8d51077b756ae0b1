/*
 * Static string helpers: Base64 encoding and decoding over UTF-8 bytes, and an MD5 digest written
 * as lowercase hexadecimal.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class Encoder : MonoBehaviour
{

	//base64
	public static string Encode(string str)
	{
		string encodedString = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));
		return encodedString;
	}


	//md5
	public static string MD5(string str)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(str);

		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hashed bytes to a string (base 16)
		string hashString = "";

		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits: 10 gives "a", padded to "0a". The 16
			// digest bytes therefore yield 32 characters.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	public static string Decode(string str)
	{
		// FromBase64String throws a FormatException when the input isn't valid Base64.
		string decodedString = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(str));
		return decodedString;
	}
}
