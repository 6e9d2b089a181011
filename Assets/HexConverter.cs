/*
 * Converts between byte arrays and Base64 text with the .NET Convert class.
 */
using System;
public static class HexConverter{
	public static byte[] GetBytes(string str){
		return Convert.FromBase64String(str);
	}
	public static string ToString(byte[] bytes){
		return Convert.ToBase64String(bytes);
	}
}
