// A stand-in for the Unity engine, written for this project: textures, sprites, sound and GUI
// drawing, with no renderer and no sound device behind them.
using System;

namespace UnityEngine
{
	/// <summary>No renderer: a texture holds no pixels.</summary>
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		/// <summary>In pixels from the rect's corner.</summary>
		public Vector2 pivot { get; private set; }

		/// <summary>The pivot is given as a fraction of the rect, 0 to 1.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}

	public sealed class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	/// <summary>Plays nothing: a one-shot is a line on standard output naming the source and the clip.</summary>
	public sealed class AudioSource : Behaviour
	{
		public float volume { get; set; } = 1f;

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
			else
				Console.WriteLine("[sound] " + name + ": " + clip.name);
		}
	}

	/// <summary>No renderer: GUI drawing does nothing.</summary>
	public static class GUI
	{
		public static void BeginGroup(Rect position) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void EndGroup() { }
	}
}
