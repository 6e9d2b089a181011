/*
 * Places level objects from XML text assets in Resources. Each overload finds the element named
 * "Level" plus the level number and walks its consecutive child elements, reading their x, y and z
 * attributes as a position. Two overloads move existing scene objects named with a 1-based index,
 * while the third spawns networked prefab copies. Reading stops at the first start element with a
 * different name.
 */
using UnityEngine;
using System.Xml;
using System.IO;

[System.Serializable]
public class SetCoordsXML : MonoBehaviour
{
	public static void SetCoordsFromXML(int lvl, string name)
	{
		GameObject obj = null;
		Vector3 coords = new Vector3();
		string att = null;
		int numBt = 1;
		// With name "Pawn" and lvl 2, this reads asset "XmlFilePawn", finds element Level2, and
		// moves Pawn1, Pawn2 and so on in order.
		var xmlfile = Resources.Load("XmlFile" + name) as TextAsset;
		var reader = new XmlTextReader(new StringReader(xmlfile.text));
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element && reader.Name == ("Level" + lvl))
			{
				while (reader.Read())
				{
					if (reader.IsStartElement() == true)
					{
						if (reader.Name != name)
						{
							break;
						}
						// The nth child element positions the object named name + n, so XML order
						// must match object numbering.
						obj = GameObject.Find(name + numBt);
						att = reader.GetAttribute("x");
						// Invariant culture parses a decimal point the same way on any device
						// locale; a missing attribute makes Parse throw.
						coords.x = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						att = reader.GetAttribute("y");
						coords.y = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						att = reader.GetAttribute("z");
						coords.z = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						obj.transform.position = coords;
						numBt = numBt + 1;
					}
				}
			}
		}
	}
	
	public static void SetCoordsFromXML(int lvl)
	{
		GameObject obj = null;
		Vector3 coords = new Vector3();
		string att = null;
		int numBt = 1;
		// Uses the fixed asset "XmlFile" and the fixed element and object name "Pawn".
		var xmlfile = Resources.Load("XmlFile") as TextAsset;
		var reader = new XmlTextReader(new StringReader(xmlfile.text));
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element && reader.Name == ("Level" + lvl))
			{
				while (reader.Read())
				{
					if (reader.IsStartElement() == true)
					{
						if (reader.Name != "Pawn")
						{
							break;
						}
						obj = GameObject.Find("Pawn" + numBt);
						att = reader.GetAttribute("x");
						coords.x = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						att = reader.GetAttribute("y");
						coords.y = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						att = reader.GetAttribute("z");
						coords.z = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						obj.transform.position = coords;
						numBt = numBt + 1;
					}
				}
			}
		}
	}
	
	public static void SetCoordsFromXML(int lvl, GameObject prefab, string name)
	{
		GameObject obj = null;
		Vector3 coords = new Vector3();
		string att = null;
		int numBt = 1;
		var xmlfile = Resources.Load("XmlFile" + name) as TextAsset;
		var reader = new XmlTextReader(new StringReader(xmlfile.text));
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element && reader.Name == ("Level" + lvl))
			{
				while (reader.Read())
				{
					if (reader.IsStartElement() == true)
					{
						if (reader.Name != name)
						{
							break;
						}
						att = reader.GetAttribute("x");
						coords.x = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						att = reader.GetAttribute("y");
						coords.y = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						att = reader.GetAttribute("z");
						coords.z = float.Parse(att, System.Globalization.CultureInfo.InvariantCulture);
						// Network.Instantiate in group 0 creates the copy on every connected peer;
						// the copy is then tilted -90 degrees on x and tagged with name.
						obj = Network.Instantiate(prefab, coords, Quaternion.identity, 0) as GameObject;
						obj.transform.eulerAngles = new Vector3(-90, 0, 0);
						obj.tag = name;
						numBt = numBt + 1;
					}
				}
			}
		}
	}
}
