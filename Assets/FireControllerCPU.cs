/*
 * Sets the inherited win text to the localized "tPlayerWin" entry, in Russian on Russian systems
 * and English otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FireControllerCPU : FireController
{
	private string pWin;
	
	public override void Init()
	{
		string lang;
		if (Application.systemLanguage == SystemLanguage.Russian)
		{
			lang = "ru";
		}
		else
		{
			lang = "en";
		}
		pWin = Localization.SwitchLang("Misc", "tPlayerWin", lang);
		wText.text = pWin;
	}
}
