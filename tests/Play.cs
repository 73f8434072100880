using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a new game through the example's scenes and commands, with what it prints
// captured and no saved preferences but those the test gives.
public abstract class Play : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	protected Play()
	{
		Console.SetOut(output);
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		PlayerPrefs.DeleteAll();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		CultureInfo.CurrentCulture = culture;
	}

	protected static void Start(params (string key, int value)[] prefs)
	{
		foreach ((string key, int value) in prefs) PlayerPrefs.SetInt(key, value);
		Game.Start();
	}

	// From the menu through the level select into level n, open after the intro.
	protected static void EnterLevel(int n, params (string key, int value)[] prefs)
	{
		Start(new[] { ("intro", 1), ("opened", n - 1) }.Concat(prefs).ToArray());
		Do("tap play", "wait 1", "tap " + n, "wait 1");
		Assert.Equal(n.ToString(), Application.loadedLevelName);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Game.Run(command);
	}

	// What was printed since the last look.
	protected string Printed()
	{
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	protected static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static Vector3 At(string name)
	{
		return GameObject.Find(name).transform.position;
	}

	protected static string Text(string name)
	{
		return Get<GUIText>(name).text;
	}

	protected static string Texture(string name)
	{
		return Get<GUITexture>(name).texture.name;
	}

	protected static void WaitUntil(Func<bool> condition)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 3000, "waited a minute in vain");
			Engine.Frame();
		}
	}

	// Plays until the level is won or lost; returns the time shown last before that.
	protected static int PlayToEnd()
	{
		int time = 0;
		WaitUntil(() =>
		{
			if (!Text("score").StartsWith("time: ")) return true;
			time = int.Parse(Text("score").Substring(6));
			return false;
		});
		return time;
	}
}
