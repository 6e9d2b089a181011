/*
 * Fills a UI Text with a localized string, picking the source file from the type field and
 * choosing Russian or English by system language.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SwitchLanguageUI : MonoBehaviour
{
	public group type;
	
	public virtual void Start()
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
		string file = null;
		switch (type)
		{
			case group.Menu:
			{
				file = "Menu";
				GetComponent<Text>().text = Localization.SwitchLang(file, GetComponent<Text>().name, lang);
				break;
			}
			case group.Achievements:
			{
				file = "Achievements";
				// Achievement entries are keyed by the parent object's name rather than the Text's
				// own.
				GetComponent<Text>().text = Localization.SwitchLang(file, transform.parent.name, lang);
				break;
			}
			case group.Misc:
			{
				file = "Misc";
				GetComponent<Text>().text = Localization.SwitchLang(file, GetComponent<Text>().name, lang);
				break;
			}
		}
	}
}
