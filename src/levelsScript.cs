/// <summary>
/// Drives a level-select screen from touch input and the Escape key. Start reads the saved progress
/// count, shows each reachable level's saved star rating, and gives the other levels the locked
/// texture with their stars moved away. Update records in what which button a touch began on (a
/// level, back or youtube) and dims it; when the touch ends, it acts only if the same button is
/// still under the finger, then clears what and restores all the buttons. Screen changes and sounds
/// go through the sound_and_backgr component that Start finds by object name, so Start must run
/// before Update handles any press.
/// </summary>
[System.Serializable]
public class levelsScript : UnityEngine.MonoBehaviour
{
	public UnityEngine.GUITexture back;
	public UnityEngine.GUITexture youtube;
	private string VideosURL = "https://videos.example/levels";
	public UnityEngine.GUITexture[] levels;
	public UnityEngine.GUITexture[] stars;
	public UnityEngine.Texture2D stars_0;
	public UnityEngine.Texture2D stars_1;
	public UnityEngine.Texture2D stars_2;
	public UnityEngine.Texture2D stars_3;
	public UnityEngine.Texture2D locked;
	private int opened;
	private string what = string.Empty;
	private int id;
	private float x;
	private float y;
	private float xs;
	private float ys;
	private sound_and_backgr sound_and_backgr;
	public virtual void Start()
	{
		this.sound_and_backgr = ((sound_and_backgr)UnityEngine.GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr"));
		int opents = 0;
		// The saved value plus one: with nothing saved, GetInt gives 0 and levels named up to 1
		// are open; a saved 3 gives 4, opening levels named 1 to 4.
		opened = UnityEngine.PlayerPrefs.GetInt("opened") + 1;
		// A release puts levels[id] back at x, y and stars[id] at xs, ys; before the first press id
		// is 0, so they start as the first level's own place.
		x = ((buttonsAutosize)(levels[0]).GetComponent(typeof(buttonsAutosize))).GetDefaultX();
		y = ((buttonsAutosize)(levels[0]).GetComponent(typeof(buttonsAutosize))).GetDefaultY();
		xs = ((buttonsAutosize)(stars[0]).GetComponent(typeof(buttonsAutosize))).GetDefaultX();
		ys = ((buttonsAutosize)(stars[0]).GetComponent(typeof(buttonsAutosize))).GetDefaultY();
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(levels); i++)
		{
			// Each level's object name must parse as a number, and levels and stars are paired by
			// index, so stars needs at least as many entries as levels.
			if (UnityScript.Lang.UnityBuiltins.parseInt(levels[i].name) <= opened)
			{
				// The key is "stars_" plus the star object's name; a stored 1, 2 or 3 picks the
				// matching texture, and any other value, including a missing key, gives stars_0.
				opents = UnityEngine.PlayerPrefs.GetInt(Boo.Lang.Runtime.RuntimeServices.op_Addition("stars_", (stars[i]).name));
				stars[i].texture = opents == 1 ? stars_1 : opents == 2 ? stars_2 : opents == 3 ? stars_3 : stars_0;
			}
			else
			{
				// GUITexture positions are in viewport units, so y = 10 puts a locked level's
				// stars off screen.
				UnityEngine.Vector3 b = (stars[i]).transform.position;
				b.y = 10;
				(stars[i]).transform.position = b;
				levels[i].texture = locked;
			}
		}
	}
	
	public virtual void Update()
	{
		if (UnityEngine.Input.touchCount > 0)
		{
			UnityEngine.Touch touch = UnityEngine.Input.GetTouch(0);
			if (touch.phase == UnityEngine.TouchPhase.Began)
			{
				for (int i = 0; i < UnityScript.Lang.Extensions.get_length(levels); i++)
				{
					// A locked level ignores the press, leaving what unchanged, so its release
					// does nothing.
					if ((levels[i]).HitTest(touch.position) && UnityScript.Lang.UnityBuiltins.parseInt(levels[i].name) <= opened)
					{
						what = (levels[i]).name;
						// The pressed level's default place is kept so that the release can move
						// it back after the y - 1 offset below.
						x = ((buttonsAutosize)(levels[i]).GetComponent(typeof(buttonsAutosize))).GetDefaultX();
						y = ((buttonsAutosize)(levels[i]).GetComponent(typeof(buttonsAutosize))).GetDefaultY();
						xs = ((buttonsAutosize)(stars[i]).GetComponent(typeof(buttonsAutosize))).GetDefaultX();
						ys = ((buttonsAutosize)(stars[i]).GetComponent(typeof(buttonsAutosize))).GetDefaultY();
						((buttonsAutosize)(levels[i]).GetComponent(typeof(buttonsAutosize))).Set(8, 1, x, y - 1);
						((buttonsAutosize)(stars[i]).GetComponent(typeof(buttonsAutosize))).Set(8, 4, xs, ys - 1);
						(levels[i]).color = new UnityEngine.Color(0.3f, 0.3f, 0.3f, 0.5f);
						(stars[i]).color = new UnityEngine.Color(0.3f, 0.3f, 0.3f, 0.5f);
						// Only a press on an open level sets id, so the release restores the last
						// level pressed.
						id = i;
					}
				}
				// Back and youtube are tested after the levels, so where buttons overlap, the last
				// hit sets what.
				if ((back).HitTest(touch.position))
				{
					what = "back";
					((buttonsAutosize)(back).GetComponent(typeof(buttonsAutosize))).AnimateSize(11);
					((buttonsAutosize)(back).GetComponent(typeof(buttonsAutosize))).AnimateColor(new UnityEngine.Color(0.35f, 0.35f, 0.35f, 0.5f));
				}
				if ((youtube).HitTest(touch.position))
				{
					what = "youtube";
					((buttonsAutosize)(youtube).GetComponent(typeof(buttonsAutosize))).AnimateSize(11);
					((buttonsAutosize)(youtube).GetComponent(typeof(buttonsAutosize))).AnimateColor(new UnityEngine.Color(0.35f, 0.35f, 0.35f, 0.5f));
				}
			}
			// On release the highlight of levels[id] is undone whether or not a level was pressed;
			// id keeps its last value, starting at 0, and x, y, xs, ys hold that level's place.
			if (touch.phase == UnityEngine.TouchPhase.Ended)
			{
				for (int i = 0; i < UnityScript.Lang.Extensions.get_length(levels); i++)
				{
					// Matching the name against what means a touch that began elsewhere and ends
					// on a level loads nothing.
					if ((levels[i]).HitTest(touch.position) && (levels[i]).name == what)
					{
						// play level
						this.sound_and_backgr.SoundPlay("click");
						this.sound_and_backgr.Show((levels[i]).name);
					}
				}
				if ((back).HitTest(touch.position) && what == "back")
				{
					// back
					this.sound_and_backgr.SoundPlay("click");
					this.sound_and_backgr.Show("menu");
				}
				if ((youtube).HitTest(touch.position) && what == "youtube")
				{
					// youtube
					this.sound_and_backgr.SoundPlay("click");
					UnityEngine.Application.OpenURL(VideosURL);
				}
				// Clearing what means a later release without a new press triggers nothing.
				what = string.Empty;
				((buttonsAutosize)(back).GetComponent(typeof(buttonsAutosize))).AnimateSize(10);
				((buttonsAutosize)(back).GetComponent(typeof(buttonsAutosize))).AnimateColor(new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f));
				((buttonsAutosize)(youtube).GetComponent(typeof(buttonsAutosize))).AnimateSize(10);
				((buttonsAutosize)(youtube).GetComponent(typeof(buttonsAutosize))).AnimateColor(new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f));
				((buttonsAutosize)(levels[id]).GetComponent(typeof(buttonsAutosize))).Set(8, 1, x, y);
				((buttonsAutosize)(stars[id]).GetComponent(typeof(buttonsAutosize))).Set(8, 4, xs, ys);
				(levels[id]).color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
				(stars[id]).color = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f);
			}
		}
		// Escape returns to the menu whatever the touch state.
		if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
		{
			// go back
			this.sound_and_backgr.SoundPlay("click");
			this.sound_and_backgr.Show("menu");
		}
	}
	
}
