/*
 * Swaps in the Russian texture on a Russian system; otherwise the material keeps its assigned
 * texture.
 */
using UnityEngine;

[System.Serializable]
public class SwitchLanguageAnim : MonoBehaviour
{
	public Texture2D texRu;
	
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
		if (lang == "ru")
		{
			GetComponent<Renderer>().material.mainTexture = texRu;
		}
	}
}
