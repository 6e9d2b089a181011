// Stand-in for Unity's camera, input and media components. Nothing is drawn or heard: the media
// components only hold the state that the game sets (what plays, which sprite or text shows).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RenderingPath { Forward, DeferredLighting }

	// a perspective camera looking along its transform's forward (the Host sets it looking straight down)
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public RenderingPath renderingPath;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		private float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); } }
		private float Aspect { get { return (float)Screen.width / Screen.height; } }

		private Vector3 ViewDirection(Vector3 screen)
		{
			return new Vector3((screen.x / Screen.width * 2 - 1) * TanHalf * Aspect, (screen.y / Screen.height * 2 - 1) * TanHalf, 1);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * ViewDirection(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (ViewDirection(position) * position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * TanHalf) + 1) / 2 * Screen.height, l.z);
		}
	}

	public enum KeyCode { Escape, Space, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// the Host sets what the player's hand does; edges (down, up, began, ended) last one frame
	public static class Input
	{
		public static Vector3 mousePosition;
		private static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		private static List<Touch> touches = new List<Touch>();
		private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && !held[button]) down[button] = true;
			if (!pressed && held[button]) up[button] = true;
			held[button] = pressed;
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Touch t = touches.Count > 0 ? touches[0] : new Touch();
			t.position = position;
			t.phase = phase;
			touches.Clear();
			touches.Add(t);
		}

		internal static void EndFrame()
		{
			down = new bool[3];
			up = new bool[3];
			keysDown.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot) {}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public bool Play() { return true; }
	}

	public class Animator : Behaviour
	{
		public void Play(string stateName) {}
	}

	public class ParticleSystem : Component
	{
		public void Play() {}
	}

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
		public Texture mainTexture;

		public void SetColor(string propertyName, Color value) {}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		private Material ownMaterial;

		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }
	}

	public class Light : Behaviour {}

	public class TextMesh : Component
	{
		private string current;

		public string text
		{
			get { return current; }
			set { if (value != current) Console.WriteLine("[text] " + name + ": " + value); current = value; }
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Sprite : Object {}
}
