// Stand-in for the Unity engine (not the engine): values, and the renderer, GUI and audio device
// reduced to what they hold for the start to print.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public Vector2 normalized
		{
			get
			{
				float length = (float) Math.Sqrt(x * x + y * y);
				return length == 0 ? this : new Vector2(x / length, y / length);
			}
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	// Nothing is drawn: a sprite is shown by the start while enabled, active and not transparent.
	public class SpriteRenderer : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	// No animation is played.
	public class Animator : Behaviour
	{
		public void SetBool(string name, bool value)
		{
		}

		public void SetFloat(string name, float value)
		{
		}
	}

	public class GUIText : Behaviour
	{
		public string text;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		static GUISkin _skin;

		// Null stands for the default skin.
		public static GUISkin skin
		{
			get { return _skin ?? defaultSkin; }
			set { _skin = value; }
		}

		public static void Label(Rect position, string text)
		{
			Engine.labels.Add(new System.Collections.Generic.KeyValuePair<Rect, string>(position, text));
		}
	}

	public static class Screen
	{
		public const int width = 800, height = 600;
	}

	public class AudioClip : Object
	{
	}

	// Plays nothing: the names of the clips played are kept for the start.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
			Engine.played.Add(clip.name);
		}

		public void PlayOneShot(AudioClip clip)
		{
			Engine.played.Add(clip.name);
		}

		public void Stop()
		{
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
