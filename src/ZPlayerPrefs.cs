/*
 * Wraps Unity PlayerPrefs so that keys and values are stored encoded by a per-character digit
 * shift. Numbers and booleans are stored as strings: SetInt and SetFloat format with eight
 * decimals, and GetInt parses back through GetFloat. Booleans become random integers drawn from
 * one of two ranges. The methods ending in Key and HasDecryptedKey leave the key unencoded and
 * encode only the value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ZPlayerPrefs : MonoBehaviour
{
	[NonSerialized]
	private static bool useSecure;

	static ZPlayerPrefs()
	{
		useSecure = true;
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static bool GetBool(string key)
	{
		int tVal = GetInt(key);
		// SetBool writes 6000–9998 for true and 1111–5989 for false; a missing key reads as 0, so
		// it returns false.
		return tVal > 5999;
	}

	public static float GetFloat(string key)
	{
		string tStr = GetString(key);
		float tVal = 0f;
		// Empty or unparsable text yields 0.
		return (!float.TryParse(tStr, out tVal) ? 0f : tVal);
	}

	public static int GetInt(string key)
	{
		return (int)GetFloat(key);
	}

	public static string GetString(string key)
	{
		return decryptString(PlayerPrefs.GetString(encryptString(key)));
	}

	public static string GetStringKey(string key)
	{
		return decryptString(PlayerPrefs.GetString(key));
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(encryptString(key));
	}

	public static bool HasDecryptedKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void SetBool(string key, bool itemValue)
	{
		if (itemValue)
		{
			SetInt(key, UnityEngine.Random.Range(6000, 9999));
		}
		else
		{
			SetInt(key, UnityEngine.Random.Range(1111, 5990));
		}
	}

	public static void SetInt(string key, int value)
	{
		string tValue = value.ToString("0.00000000");
		SetString(key, tValue);
	}

	public static void SetFloat(string key, float value)
	{
		string tValue = value.ToString("0.00000000");
		SetString(key, tValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(encryptString(key), encryptString(value));
	}

	public static void SetStringKey(string key, string value)
	{
		PlayerPrefs.SetString(key, encryptString(value));
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds the next digit of the repeating key 1234567890 to each character code and wraps at 256;
	/// for example, "AB" becomes codes 66 and 68. decryptString subtracts the same digits in the
	/// same order, so both must share the key and start at position 0.
	/// </summary>
	private static string encryptString(string tString)
	{
		string tStr;
		// useSecure is set to true in the static constructor; when it is false, text passes
		// through unchanged.
		if (useSecure)
		{
			string tText = String.Empty;
			string tKey = "1234567890";
			int tKeyPos = 0;
			for (int i = 0; i < tString.Length; i++)
			{
				int tKeyVal = int.Parse(tKey.Substring(tKeyPos, 1));
				int tChar = tString[i];
				tChar += tKeyVal;
				if (tChar >= 256)
				{
					tChar -= 256;
				}
				tText += char.ToString((char)tChar);
				tKeyPos++;
				if (tKeyPos >= tKey.Length)
				{
					tKeyPos = 0;
				}
			}
			tStr = tText;
		}
		else
		{
			tStr = tString;
		}
		return tStr;
	}

	private static string decryptString(string tString)
	{
		string tStr;
		if (useSecure)
		{
			string tText = String.Empty;
			string tKey = "1234567890";
			int tKeyPos = 0;
			for (int i = 0; i < tString.Length; i++)
			{
				int tKeyVal = int.Parse(tKey.Substring(tKeyPos, 1));
				int tChar = tString[i];
				tChar -= tKeyVal;
				if (tChar < 0)
				{
					tChar += 256;
				}
				tText += char.ToString((char)tChar);
				tKeyPos++;
				if (tKeyPos >= tKey.Length)
				{
					tKeyPos = 0;
				}
			}
			tStr = tText;
		}
		else
		{
			tStr = tString;
		}
		return tStr;
	}

	public virtual void Main()
	{
	}
}
