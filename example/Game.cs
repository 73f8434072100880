// The engine's part that a player's finger and screen would do: typed commands become touches,
// keys and frames, and what is on screen is printed. The tests play through these same helpers.
using System;
using System.Globalization;
using UnityEngine;

public static class Game
{
	// A new game in this process: the scenes and the resource are registered, "menu" is loaded
	// and its first frame run, which lays it out. Saved preferences are kept.
	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Application.LoadLevel("menu");
		Engine.Frame();
	}

	// Runs one command line; false once the game has ended.
	public static bool Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		float number;
		bool done;
		if (words.Length == 1 && verb == "quit") return false;
		if (words.Length == 2 && verb == "tap") done = Tap(words[1]);
		else if (words.Length == 3 && verb == "turn" && Number(words[2], out number)) done = Turn(words[1], number);
		else if (words.Length == 2 && verb == "key" && words[1] == "escape") done = Escape();
		else if (words.Length == 2 && verb == "wait" && Number(words[1], out number)) done = Wait(number);
		else if (words.Length == 2 && verb == "show") done = Show(words[1]);
		else
		{
			if (words.Length > 0) Console.WriteLine("unknown command: " + string.Join(" ", words));
			return true;
		}
		if (done && !Engine.HasQuit) PrintScreen();
		return !Engine.HasQuit;
	}

	// A finger down on the object for one frame, lifted there the next.
	public static bool Tap(string name)
	{
		GameObject g = Target(name);
		if (!g) return false;
		Vector3 at = Point(g);
		Frame(at, TouchPhase.Began);
		Frame(at, TouchPhase.Ended);
		return true;
	}

	public static bool Press(string name)
	{
		return Touch(name, TouchPhase.Began);
	}

	public static bool Release(string name)
	{
		return Touch(name, TouchPhase.Ended);
	}

	// A finger down at the top of the object's box, moved round its centre by degrees
	// (counter-clockwise when positive) over ten frames, then lifted.
	public static bool Turn(string name, float degrees)
	{
		GameObject target = Target(name);
		if (!target) return false;
		if (!target.collider)
		{
			Console.WriteLine(name + " has no box to turn");
			return false;
		}
		Vector3 centre = target.transform.position;
		float radius = target.collider.size.y / 2;
		for (int step = 0; step <= 11; step++)
		{
			double angle = degrees * Math.Min(step, 10) / 10 * Math.PI / 180;
			Vector3 at = centre + new Vector3((float)(-radius * Math.Sin(angle)), (float)(radius * Math.Cos(angle)), 0);
			Frame(Camera.main.WorldToScreenPoint(at), step == 0 ? TouchPhase.Began : step == 11 ? TouchPhase.Ended : TouchPhase.Moved);
		}
		return true;
	}

	// The back key released for one frame.
	public static bool Escape()
	{
		Engine.SetKeyUp(KeyCode.Escape);
		Engine.Frame();
		return true;
	}

	public static bool Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0 && !Engine.HasQuit; i--) Engine.Frame();
		return true;
	}

	public static bool Show(string name)
	{
		GameObject g = Named(name);
		if (!g) return false;
		Texture texture = g.guiTexture ? g.guiTexture.texture : g.renderer ? g.renderer.material.mainTexture : null;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1} rotation {2:0.##} texture {3}",
			name, g.transform.position, g.transform.rotation.eulerAngles.z, texture ? texture.name : "none"));
		return true;
	}

	// The scene, then each GUIText and GUITexture on screen and not fully transparent, with its
	// text or texture.
	public static void PrintScreen()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject g in Engine.Objects)
		{
			GUIText text = g.GetComponent<GUIText>();
			if (text && text.material.color.a > 0 && OnScreen(text)) Console.WriteLine("  " + g.name + ": \"" + text.text + "\"");
			if (g.guiTexture && g.guiTexture.color.a > 0 && OnScreen(Centre(g.guiTexture)))
				Console.WriteLine("  " + g.name + ": " + (g.guiTexture.texture ? g.guiTexture.texture.name : "none"));
		}
	}

	static bool OnScreen(GUIText text)
	{
		Vector3 p = text.transform.position;
		return p.x >= 0 && p.x <= 1 && p.y >= 0 && p.y <= 1;
	}

	static bool OnScreen(Vector3 p)
	{
		return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
	}

	// A GUITexture's rectangle centre; a world object's position through the camera.
	static Vector3 Centre(GUITexture t)
	{
		return new Vector3(t.transform.position.x * Screen.width + t.pixelInset.x + t.pixelInset.width / 2,
			t.transform.position.y * Screen.height + t.pixelInset.y + t.pixelInset.height / 2, 0);
	}

	static Vector3 Point(GameObject g)
	{
		return g.guiTexture ? Centre(g.guiTexture) : Camera.main.WorldToScreenPoint(g.transform.position);
	}

	static bool Number(string word, out float number)
	{
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
	}

	static GameObject Named(string name)
	{
		GameObject g = GameObject.Find(name);
		if (!g) Console.WriteLine("no " + name + " in the scene");
		return g;
	}

	static GameObject Target(string name)
	{
		GameObject g = Named(name);
		if (!g) return null;
		if (!OnScreen(Point(g)))
		{
			Console.WriteLine(name + " is off screen");
			return null;
		}
		return g;
	}

	static bool Touch(string name, TouchPhase phase)
	{
		GameObject g = Target(name);
		if (!g) return false;
		Frame(Point(g), phase);
		return true;
	}

	static void Frame(Vector3 at, TouchPhase phase)
	{
		Engine.SetTouches(new UnityEngine.Touch { position = at, phase = phase });
		Engine.Frame();
	}
}
