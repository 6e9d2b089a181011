/*
 * Looks up a localized string in the Resources asset "Languages" by group id, string id and
 * language code, parsing the XML anew on each call.
 */
using UnityEngine;
using System.Xml;
using System.IO;

[System.Serializable]
public class Localization : MonoBehaviour
{
	public static string SwitchLang(string group, string item, string lang)
	{
		var xmlfile = Resources.Load("Languages") as TextAsset;
		string text = null;
		if (xmlfile != null)
		{
			var reader = new XmlTextReader(new StringReader(xmlfile.text));
			while (reader.Read())
			{
				// Returns null if the asset, group, item or language is missing. The inner loops
				// stop at their closing tags, and a later matching entry overwrites an earlier
				// one.
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "group" && reader.GetAttribute("id") == group)
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "group")
							break;
						if (reader.Name == "string" && reader.GetAttribute("id") == item)
						{
							while (reader.Read())
							{
								if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "string")
									break;
								if (reader.Name == "text" && reader.GetAttribute("lang") == lang)
								{
									text = reader.ReadString();
									break;
								}
							}
						}
					}
				}
			}
		}
		
		return text;
	}
}
