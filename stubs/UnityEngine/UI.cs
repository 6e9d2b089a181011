// Stand-in for Unity's UI components: state holders; a text prints itself when it changes.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		private string current;

		public string text
		{
			get { return current; }
			set { if (value != current) Console.WriteLine("[text] " + name + ": " + value); current = value; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable {}
}

// the namespace the game's files name; Social itself lives in UnityEngine
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform {}
}
