/*
 * Sends feedback to a remote API and fetches layout JSON from it over HTTP GET. Static setup
 * builds a base URL with the login and an MD5-derived auth key, so each call appends only an
 * action name and its parameters. GETRequest turns any failure into an empty string.
 */
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine;

public static class RemoteApiServer {

	static string apiUrl = "https://keyboardtool.example/DynamicKeyboard/api/";
	static string email = AndroidAccountManager.GetAndroidAccount();
	/// <summary>
	/// Field initializers run in text order before the static constructor, so email is set before
	/// authKey hashes it between the two fixed strings.
	/// </summary>
	static string authKey = CalculateMD5Hash("SALT_PREFIX_PLACEHOLDER"+email+"SALT_SUFFIX_PLACEHOLDER");
 
	static RemoteApiServer() {
		apiUrl = apiUrl +"?login=" + Uri.EscapeDataString(email) +
				 "&auth_key=" + authKey +
				 "&act=";
	
	}

	public static void SendFeedback( string message ) {
		var url = apiUrl + "sendFeedback" + "&message=" + Uri.EscapeDataString (message ?? "");
		var str = GETRequest (url);
		Debug.Log (str);
	}

	public static SimpleJSON.JSONNode GetLayouts( string appName ) {
		var url = apiUrl +"getLayouts2" + "&appName="+Uri.EscapeDataString(appName);
		var str = GETRequest (url);
		Debug.Log ("getLayouts2&appName=" + appName);
		var data = SimpleJSON.JSON.Parse (str);
		// Returns null when parsing yields nothing or the result field is not 1.
		if (data == null || data ["result"].AsInt != 1) {
			return null;
		}
		return data ["response"];
	}

	public static string CalculateMD5Hash(string input)
	{
		// step 1, calculate MD5 hash from input
		MD5 md5 = System.Security.Cryptography.MD5.Create();
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
		byte[] hash = md5.ComputeHash(inputBytes);
		
		// step 2, convert byte array to hex string
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			// Each byte becomes two hex digits, so the 16-byte hash gives 32 characters, lowered
			// at the end.
			sb.Append(hash[i].ToString("X2"));
		}
		return sb.ToString().ToLower();
	}

	public static string GETRequest(string Url)
	{
		try{
			WebRequest req = WebRequest.Create(Url);
			// Timeout is in milliseconds, so a request gives up after three seconds.
			req.Timeout = 3000;
			using WebResponse resp = req.GetResponse();
			Stream ReceiveStream = resp.GetResponseStream();
			StreamReader sr = new StreamReader(ReceiveStream);
			string ret = sr.ReadToEnd();
			sr.Close();
			return ret;
		}catch{
			return "";
		}
	}
}
