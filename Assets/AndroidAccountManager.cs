/*
 * Looks up the name of the device's first Google account through Android's AccountManager, using
 * Unity's Java bridge. It returns a guest label when not running on Android, when no account is
 * found, or when any Java call throws. The lifecycle methods are empty, so the lookup is called
 * statically.
 */
using UnityEngine;
using System;

public class AndroidAccountManager : MonoBehaviour {
	
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnGUI() {
	}
	
	public static string GetAndroidAccount() {
		
		// only get this when in a functional Android environment
		if (Application.platform != RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
		{
			return "Guest (not android)";
		}
		try
		{   // first get static content
			using (AndroidJavaClass jc = new AndroidJavaClass("android.accounts.AccountManager"))
				using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{     // then get the live content
				AndroidJavaObject currentActivity =
					unity.GetStatic<AndroidJavaObject>("currentActivity");
				// The application context comes from Unity's current activity and is passed to
				// AccountManager.get.
				AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplication");
				AndroidJavaObject am = jc.CallStatic<AndroidJavaObject>("get", context);
				AndroidJavaObject arr = am.Call<AndroidJavaObject> ("getAccountsByType", "com.google");
				// The Java array is converted to managed objects so its length can be checked.
				AndroidJavaObject[] acc = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]> (arr.GetRawObject ());
				if (acc.Length == 0) {
					return "Guest (android)";
				}
				return acc[0].Get<string>("name");
			}
		}
		catch (Exception)
		{
			return "Guest (android)";
		}
	}
}
