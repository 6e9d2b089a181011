/*
 * Stores and reads values in Unity PlayerPrefs under string keys, keeping byte arrays as Base64
 * text through HexConverter. A failed save is logged and returns false. A failed load is logged
 * and returns an empty array or an empty string instead of throwing.
 */
using System;
using UnityEngine;

/*
 * Базовый менеджер по сохранению и обработке данных.
 */
public static class StorageManager {
	
	public static bool SaveData(string key, byte[] data)
	{
		try
		{
			PlayerPrefs.SetString(key,HexConverter.ToString(data));
		}
		catch (Exception exc)
		{
			Debug.LogError("cannot save data: " + exc.Message+exc.StackTrace);
			return false;
		}
		return true;
	}

	public static bool SaveData(string key, string data)
	{
		
		try
		{
			PlayerPrefs.SetString(key,data);
		}
		catch (Exception exc)
		{
			Debug.LogError("cannot save data: " + exc.Message+exc.StackTrace);
			return false;
		}
		return true;
	}
	
	public static byte[] LoadByteData(string key)
	{
		try
		{
			string str = PlayerPrefs.GetString(key);
			// Text that is not valid Base64 throws here and ends in the catch below.
			byte[] bytes = HexConverter.GetBytes(str);
			return bytes;
		}
		catch (Exception exc)
		{
			Debug.LogError("data loading failed " + exc.Message);
		}

		return new byte[]{};
	}

	public static string LoadStringData(string key)
	{
		try
		{
			return PlayerPrefs.GetString(key);

		}
		catch (Exception exc)
		{
			Debug.LogError("data loading failed " + exc.Message);
		}
		
		return "";
	}
}
