/*
 * Sets this object's TextMesh to the Menu string keyed by the object's name, in Russian or
 * English.
 */
using UnityEngine;

[System.Serializable]
public class SwitchLanguage3D : MonoBehaviour
{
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
		GetComponent<TextMesh>().text = Localization.SwitchLang("Menu", gameObject.name, lang);
	}
}
