// The scenes and the resource, built in code from the game's own classes with every public field
// set as a scene file would set it. GUI elements stand in parts of the screen (buttons laid out by
// buttonsAutosize in percent); the world is seen by an orthographic camera 12 units high.
using System;
using UnityEngine;

public static class Scenes
{
	static readonly string[] sounds = { "click", "but_1_on", "but_1_off", "button_2", "won", "lose", "speed_toggle", "spring", "turn", "score", "star1", "star2", "star3", "stars_2", "stars_3", "music" };

	public static void Register()
	{
		Engine.RegisterScene("menu", Menu);
		Engine.RegisterScene("levels", Levels);
		for (int i = 1; i <= 30; i++)
		{
			string name = i.ToString();
			Engine.RegisterScene(name, () => Level(name));
		}
		Engine.RegisterScene("final", MakeCamera);
		Engine.RegisterResource("sound_and_backgr", Engine.Prefab(SoundManager));
	}

	// The sound manager: the fade overlay, the 16 sounds on children named after them, and the ad
	// stand-in. The music plays from the start.
	static GameObject SoundManager()
	{
		GameObject g = new GameObject("sound_and_backgr");
		GUITexture fade = g.AddComponent<GUITexture>();
		fade.texture = Tex("fade");
		fade.color = new Color(0, 0, 0, 0);
		fade.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		sound_and_backgr manager = g.AddComponent<sound_and_backgr>();
		g.AddComponent<adService>();
		foreach (string sound in sounds)
			typeof(sound_and_backgr).GetField(sound).SetValue(manager, Make(sound, 0, 0, 0, g.transform).AddComponent<AudioSource>());
		manager.music.Play();
		return g;
	}

	static void Menu()
	{
		MakeCamera();
		Transform other = Make("otherGUI", 0, 0).transform;
		menuScript menu = Make("menu", 0, 0).AddComponent<menuScript>();
		menu.play = Button("play", "play", 20, 2, 50, 55, other);
		menu.lang = Button("lang", "en", 8, 1, 8, 10, other);
		menu.sound = Button("sound", "sound_on", 8, 1, 8, 10, other);
		menu.settings = Button("settings", "settings", 10, 1, 8, 10, other);
		menu.exit = Button("exit", "exit", 10, 1, 92, 10, other);
		menu.vk = Button("vk", "vk", 8, 1, 56, 88, other);
		menu.twitter = Button("twitter", "twitter", 8, 1, 68, 88, other);
		menu.facebook = Button("facebook", "facebook", 8, 1, 80, 88, other);
		menu.ok = Button("ok", "ok", 8, 1, 92, 88, other);
		menu.soundOffTexture = Tex("sound_off");
		menu.soundOnTexture = Tex("sound_on");
		menu.en_lang = Tex("en");
		menu.ru_lang = Tex("ru");

		// The rate prompt waits above the screen.
		rate prompt = Make("rate", 0, 1.1f).AddComponent<rate>();
		Transform p = prompt.transform;
		prompt.rate_background = Button("rate_background", "rate_background", 60, 1.5f, 50, 50, p);
		prompt.bd = Button("bd", "button", 24, 4, 50, 62, p);
		prompt.later = Button("later", "button", 24, 4, 50, 48, p);
		prompt.never = Button("never", "button", 24, 4, 50, 34, p);
		prompt.rate_button = Button("rate_button", "rate_button", 10, 1, 72, 74, p);
		prompt.rate_text = Label("rate_text", 0.5f, 0.62f, p);
		prompt.later_text = Label("later_text", 0.5f, 0.48f, p);
		prompt.never_text = Label("never_text", 0.5f, 0.34f, p);
		prompt.normalTexture = Tex("button");
		prompt.activeTexture = Tex("button_active");
		prompt.otherGUI = other;
	}

	// Thirty level buttons named by their numbers, then thirty star images under them, named alike.
	static void Levels()
	{
		MakeCamera();
		levelsScript levels = Make("levelsScript", 0, 0).AddComponent<levelsScript>();
		levels.back = Button("back", "back", 10, 1, 8, 10);
		levels.youtube = Button("youtube", "youtube", 10, 1, 92, 10);
		levels.levels = new GUITexture[30];
		levels.stars = new GUITexture[30];
		for (int i = 0; i < 30; i++)
			levels.levels[i] = Button((i + 1).ToString(), "level", 8, 1, 20 + 12 * (i % 6), 85 - 15 * (i / 6));
		for (int i = 0; i < 30; i++)
			levels.stars[i] = Button((i + 1).ToString(), "stars_0", 8, 4, 20 + 12 * (i % 6), 77 - 15 * (i / 6));
		levels.stars_0 = Tex("stars_0");
		levels.stars_1 = Tex("stars_1");
		levels.stars_2 = Tex("stars_2");
		levels.stars_3 = Tex("stars_3");
		levels.locked = Tex("lock");
	}

	// Every level has one layout: the turtle starts at x -8 on the ground and walks right, over a
	// turn control, a spring and a pressure plate, under a tap switch's platform and a dial's two
	// platforms, to the finish at x 9; the lose trigger lies behind it.
	static void Level(string name)
	{
		MakeCamera();
		levelScript level = Make("level", 0, 0).AddComponent<levelScript>();
		level.levelInterfaceBackground = Panel("levelInterfaceBackground", "interface", new Rect(0, 432, 800, 48), 0.5f);
		level.levelCompleteBackground = Panel("levelCompleteBackground", "complete", new Rect(200, 90, 400, 300), 0);
		level.transparentBackground = Panel("transparentBackground", "transparent", new Rect(0, 0, 800, 480), 0);
		level.restartButton = Button("restart", "button", 10, 2.5f, 72, 95);
		level.restartButtonText = level.restartText = Label("restartText", 0.72f, 0.95f);
		level.restartText.gameObject.AddComponent<GUITextAutosize>();
		level.menuLevelsButton = Button("levels", "button", 10, 2.5f, 86, 95);
		level.menuLevelText = Label("levelsText", 0.86f, 0.95f);
		level.menuLevelText.gameObject.AddComponent<GUITextAutosize>();
		level.nextLevelButton = Button("next", "button", 20, 4, 50, 15);
		level.nextLevelButton.transform.position = new Vector3(0, 10, 0);
		level.nextLevelText = Label("nextText", 0.5f, 10);
		level.textureNormal = Tex("button");
		level.textureActive = Tex("button_active");
		// Anchored to the top of the screen.
		level.speedToggle = Make("speedToggle", 0, 1).AddComponent<GUITexture>();
		level.speedToggle.texture = Tex("speed_1");
		level.speedToggle.pixelInset = new Rect(360, -104, 80, 80);
		level.score = Label("score", 0.3f, 0.95f);
		level.score.gameObject.AddComponent<GUITextAutosize>();
		level.highScore = Label("highScore", 0.4f, 10);
		GUIText label = Label("label", 0.05f, 0.95f);
		label.gameObject.AddComponent<currentLevel>().levelText = label;
		level.particle1 = Make("particle1", -1.5f, 2.5f).AddComponent<ParticleSystem>();
		level.particle2 = Make("particle2", 0, 2.5f).AddComponent<ParticleSystem>();
		level.particle3 = Make("particle3", 1.5f, 2.5f).AddComponent<ParticleSystem>();
		level.stars = Sprite(Make("stars", 2, -5.5f), "stars", 4, 4, 1, 6, 0.05f, true, true);
		level.balloons = Engine.Prefab(() =>
		{
			GameObject b = new GameObject("balloons");
			b.AddComponent<Animation>();
			b.AddComponent<Renderer>().material.mainTexture = Tex("balloons");
			return b;
		});
		level.star1 = Star("star1", -4, 2);
		level.star2 = Star("star2", 0, 3.5f);
		level.star3 = Star("star3", 4.5f, 2.5f);

		Box(Make("ground", 0, -3), 20, 1, false);
		finishDetect finish = Box(Make("finish", 9, -2.5f), 0.5f, 2, true).gameObject.AddComponent<finishDetect>();
		finish.lvlScript = level;
		finishDetect lose = Box(Make("lose", -9.5f, -2.5f), 0.5f, 2, true).gameObject.AddComponent<finishDetect>();
		lose.lvlScript = level;
		lose.detectLoose = true;

		// The turtle's position is its foot's centre; the head stands above the foot.
		GameObject turtle = Make("turtle", -8, -2.4f);
		turtle.AddComponent<Rigidbody>();
		Sprite(turtle, "turtle_right", 4, 8, 1, 14, 0.1f, false, false);
		Transform colliders = Make("colliders", 0, 0, 0, turtle.transform).transform;
		Box(Make("footCollider", 0, 0, 0, colliders), 0.6f, 0.4f, false);
		turtleMain walker = turtle.AddComponent<turtleMain>();
		walker.head = Box(Make("head", 0, 0.6f, 0, colliders), 0.8f, 0.8f, false);
		walker.colliders = colliders;
		walker.speedToggle = level.speedToggle;
		walker.speedToggle_1 = Tex("speed_1");
		walker.speedToggle_2 = Tex("speed_2");
		walker.speedToggle_active = Tex("speed_active");
		walker.turtle_right = Tex("turtle_right");
		walker.turtle_left = Tex("turtle_left");
		walker.turtle_in_out = Tex("turtle_in_out");
		walker.turtle_turn = Tex("turtle_turn");

		GameObject turnControl = Control("turn", -6, -2.55f, 1, 0.5f);
		Sprite(turnControl, "turn", 4, 4, 1, 5, 0.05f, true, true);
		turnControl.AddComponent<turn>().turnOn = turnControl;

		GameObject springControl = Control("spring", -3, -2.55f, 1, 0.5f);
		Sprite(springControl, "spring", 4, 2, 1, 6, 0.05f, true, true);
		springControl.AddComponent<spring>().turnOn = springControl;

		GameObject plate = Control("plate", 0, -2.55f, 1, 0.5f);
		switch1 pressure = plate.AddComponent<switch1>();
		pressure.button = Make("plateButton", 0, 0.1f, 0, plate.transform).transform;
		pressure.button.gameObject.AddComponent<Renderer>().material.mainTexture = Tex("plate");
		pressure.objectToMove1 = Platform("platform1", 0, 1).transform;
		pressure.endPosition1 = new Vector3(0, 2, 0);

		GameObject tapSwitch = Control("switch", 3, 3.5f, 1, 1);
		tapSwitch.AddComponent<Renderer>().material.mainTexture = Tex("switch");
		switch2 toggle = tapSwitch.AddComponent<switch2>();
		toggle.canDisable = true;
		toggle.objectToMove1 = Platform("platform2", 3, 0);
		toggle.endPosition1 = new Vector3(3, 1.5f, 0);
		toggle.activeTexture = Tex("switch_active");

		GameObject dial = Control("dial", -6, 3, 1.5f, 1.5f);
		dial.AddComponent<Renderer>().material.mainTexture = Tex("dial");
		switch3 turner = dial.AddComponent<switch3>();
		turner.parentObjToRotate = dial.transform;
		turner.check = true;
		turner.activeTexture = Tex("dial_active");
		turner.objectToMove1 = Platform("platform3", 6, 0).transform;
		turner.direction1 = direction.Y;
		turner.minPosition1 = -1;
		turner.maxPosition1 = 1;
		turner.objectToMove2 = Platform("platform4", 7.5f, 0).transform;
		turner.direction2 = direction.Y;
		turner.minPosition2 = -1;
		turner.maxPosition2 = 1;

		if (name == "1") Tutorial();
	}

	static void Tutorial()
	{
		GameObject hand = Make("hand", -8, 0, -5);
		Box(hand, 1, 1, true);
		tutorial steps = Make("tutorial", 0, 0).AddComponent<tutorial>();
		steps.hand = Sprite(hand, "hand", 4, 1, 1, 4, 0.1f, false, false);
		steps.text = Label("tutorialText", 0.5f, 0.3f);
		steps.firstName = "turtle";
		steps.firstHandPosition = new Vector3(-8, -1.2f, -5);
		steps.firstTextEN = "Tap the turtle to hide it in its shell";
		steps.firstTextRU = "Нажми на черепаху, чтобы она спряталась в панцирь";
		steps.secondName = "turtle";
		steps.secondHandPosition = new Vector3(-8, -1.2f, -5);
		steps.secondTextEN = "Tap it again to bring it out";
		steps.secondTextRU = "Нажми ещё раз, чтобы она вылезла";
		steps.thirdName = "turn";
		steps.thirdHandPosition = new Vector3(-6, -1.6f, -5);
		steps.thirdTextEN = "Tap the arrow while the turtle stands on it to turn it round";
		steps.thirdTextRU = "Нажми на стрелку, когда черепаха на ней, чтобы развернуть её";
		steps.fourthName = "spring";
		steps.fourthHandPosition = new Vector3(-3, -1.6f, -5);
		steps.fourthTextEN = "Tap the spring to throw up what stands on it";
		steps.fourthTextRU = "Нажми на пружину, чтобы подбросить то, что на ней";
		steps.fifthName = "star1";
		steps.fifthHandPosition = new Vector3(-4, 3.2f, -5);
		steps.fifthTextEN = "Tap the stars to collect them";
		steps.fifthTextRU = "Нажимай на звёзды, чтобы собрать их";
	}

	static void MakeCamera()
	{
		Make("camera", 0, 0, -10).AddComponent<Camera>().orthographicSize = 6;
	}

	static GameObject Make(string name, float x, float y, float z = 0, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static Texture2D Tex(string name)
	{
		return new Texture2D { name = name };
	}

	static GUITexture Button(string name, string texture, float size, float ratio, float x, float y, Transform parent = null)
	{
		GameObject g = Make(name, 0, 0, 0, parent);
		g.AddComponent<GUITexture>().texture = Tex(texture);
		buttonsAutosize layout = g.AddComponent<buttonsAutosize>();
		layout.size = size;
		layout.ratio = ratio;
		layout.x = x;
		layout.y = y;
		return g.guiTexture;
	}

	static GUITexture Panel(string name, string texture, Rect inset, float alpha)
	{
		GUITexture t = Make(name, 0, 0).AddComponent<GUITexture>();
		t.texture = Tex(texture);
		t.pixelInset = inset;
		t.color = new Color(0.5f, 0.5f, 0.5f, alpha);
		return t;
	}

	static GUIText Label(string name, float x, float y, Transform parent = null)
	{
		return Make(name, x, y, 0, parent).AddComponent<GUIText>();
	}

	static Collider Box(GameObject g, float width, float height, bool trigger)
	{
		Collider box = g.AddComponent<Collider>();
		box.size = new Vector3(width, height, 1);
		box.isTrigger = trigger;
		return box;
	}

	// A tap target: a trigger, so that it sends the turtle no collision.
	static GameObject Control(string name, float x, float y, float width, float height)
	{
		GameObject g = Make(name, x, y);
		Box(g, width, height, true);
		return g;
	}

	static spriteAnimation Sprite(GameObject g, string texture, int columns, int rows, int start, int end, float frameDelay, bool once, bool pause)
	{
		g.AddComponent<Renderer>().material.mainTexture = Tex(texture);
		spriteAnimation sprite = g.AddComponent<spriteAnimation>();
		sprite.columns = columns;
		sprite.rows = rows;
		sprite.start = start;
		sprite.end = end;
		sprite.frameDelay = frameDelay;
		sprite.once = once;
		sprite.pause = pause;
		return sprite;
	}

	static spriteAnimation Star(string name, float x, float y)
	{
		GameObject g = Control(name, x, y, 1, 1);
		Make("particles", 0, 0, 0, g.transform).AddComponent<ParticleSystem>();
		return Sprite(g, "star", 4, 1, 1, 4, 0.05f, true, true);
	}

	// A kinematic platform hanging above the turtle's path, with the two checkTurtle children that
	// look down for the turtle at its ends.
	static GameObject Platform(string name, float x, float y)
	{
		GameObject g = Make(name, x, y);
		g.AddComponent<Rigidbody>().isKinematic = true;
		g.AddComponent<Renderer>().material.mainTexture = Tex("platform");
		Box(g, 1.2f, 0.3f, false);
		Make("check1", -0.5f, 0, 0, g.transform).AddComponent<checkTurtle>();
		Make("check2", 0.5f, 0, 0, g.transform).AddComponent<checkTurtle>();
		return g;
	}
}
