// Stand-in for the engine: the screen, the orthographic camera, GUI elements, materials, sound,
// particles and animation. Nothing is drawn or heard; what a player would hear is printed.
// Not the engine's code; written from what src/ and example/ call.
using System;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public sealed class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main { get { return Engine.MainCamera(); } }

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(cam.x + (position.x / Screen.width - 0.5f) * 2 * HalfWidth,
				cam.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, cam.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = transform.position;
			return new Vector3(((position.x - cam.x) / (2 * HalfWidth) + 0.5f) * Screen.width,
				((position.y - cam.y) / (2 * orthographicSize) + 0.5f) * Screen.height, position.z - cam.z);
		}
	}

	public class Texture : Object
	{
	}

	// Missing art: a named placeholder with no pixels.
	public sealed class Texture2D : Texture
	{
	}

	public sealed class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public sealed class Renderer : Component
	{
		public Material material = new Material();
	}

	// Placed by its transform's position, in parts of the screen, plus pixelInset in pixels.
	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public bool HitTest(Vector3 screenPosition)
		{
			float left = transform.position.x * Screen.width + pixelInset.x;
			float bottom = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= left && screenPosition.x <= left + pixelInset.width
				&& screenPosition.y >= bottom && screenPosition.y <= bottom + pixelInset.height;
		}
	}

	// Placed by its transform's position, in parts of the screen.
	public sealed class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// There are no clips: playing one changes nothing that the scripts read.
	public sealed class Animation : Behaviour
	{
		public void Play() { }
	}

	// Play prints "sound NAME", the object's name, unless muted.
	public sealed class AudioSource : Behaviour
	{
		public bool mute;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			if (!mute) Console.WriteLine("sound " + name);
		}

		public void Stop() { isPlaying = false; }
	}
}
