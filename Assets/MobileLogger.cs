/*
 * Collects Unity log messages into one string and shows it in a narrow text area at the right
 * screen edge.
 */
using UnityEngine;

public class MobileLogger : MonoBehaviour {
	string myLog;
	
	void Awake(){
		myLog = "";
		UnityEngine.Application.RegisterLogCallback (HandleLog);
	}

	void HandleLog(string logString, string stackTrace, LogType type) {
		myLog = myLog + "\n" + type + ": " + logString;
		if( type == LogType.Exception || type == LogType.Error ) {
			// Errors and exceptions also get their stack trace, appended after three commas.
			myLog = myLog + ",,," + stackTrace;
		}
	}

	void OnDestroy(){
		UnityEngine.Application.RegisterLogCallback(null);
	}

	void OnGUI () {
		myLog = GUI.TextArea(new Rect(Screen.width-50, 30, 50, Screen.height-10),myLog);
	}
}
