/*
 * Swaps this object's GUITexture to texRu when the saved Language preference is "ru"; otherwise
 * the texture is left unchanged.
 */
using UnityEngine;

[System.Serializable]
public class SwitchLanguageGUI : MonoBehaviour
{
	public Texture2D texRu;
	
	public virtual void Start()
	{
		string lang = PlayerPrefs.GetString("Language");
		if (lang == "ru")
		{
			GetComponent<GUITexture>().texture = texRu;
		}
	}
}
