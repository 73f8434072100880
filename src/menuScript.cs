/*
 * Runs the main menu by touch, tracking only the first finger. When a touch begins, it records the
 * button under it in what, then dims and enlarges that button. When the touch ends, it acts only
 * if the finger is still on that same button, and then every button returns to its resting size
 * and colour. The settings button slides the sound and language buttons out or back in. Their
 * choices are saved in PlayerPrefs and passed to the shared sound_and_backgr object, which Awake
 * creates if the scene lacks one.
 */
using UnityEngine;
[System.Serializable]
public class menuScript : MonoBehaviour {
	public GUITexture play, exit;
	/// <summary>
	/// True only once the sound button has slid out past offset 28, so the sound and language
	/// buttons can't be tapped while they are still retracted.
	/// </summary>
	bool settingsEnabled=false;
	public GUITexture settings;
	public GUITexture lang, sound;
	public Texture2D soundOffTexture, soundOnTexture, en_lang, ru_lang;
	/// <summary>
	/// This is the target state flipped by the settings button, and Update moves l and s toward it
	/// every frame.
	/// </summary>
	bool showSettings = false;
	/// <summary>
	/// soundOn 0 means muted. lang_w 1 selects Russian textures and share text, and any other value
	/// selects English.
	/// </summary>
	int soundOn, lang_w=0;
	/// <summary>
	/// Holds the name of the button pressed at Began. Ended fires only if the same button is still
	/// under the finger, so sliding off a button cancels the press.
	/// </summary>
	string what=string.Empty;
	/// <summary>
	/// Current slide offsets passed to buttonsAutosize.Set for lang (l) and sound (s). Both start
	/// at the resting value 10.
	/// </summary>
	float l=10,s=10;
	public GUITexture vk, twitter, facebook, ok;
	sound_and_backgr sound_and_backgr;
	string google_play_url="https://play.google.com/store/apps/details?id=com.OBLEREX.TurtleJack";
	string icon_url="https://images.example/icon-150.png";
	string title_EN="Turtle Jack's Adventures";
	string title_RU="Приключения черепахи Джека";
	string description_EN="Help the turtle Jack find a new home!";
	string description_RU="Помоги черепахе Джеку найти новый дом!";
	
	public void Awake()
	{
		// Instantiate would name the copy with a "(Clone)" suffix, so it is renamed here. That
		// lets the Find below, and later scenes, locate it by name.
		if (!GameObject.Find("sound_and_backgr"))
		{
			GameObject g=(GameObject)Instantiate (Resources.Load ("sound_and_backgr"));
			g.name="sound_and_backgr";
		}
		sound_and_backgr=(sound_and_backgr)GameObject.Find ("sound_and_backgr").GetComponent("sound_and_backgr");
		// The shared object's Awake writes the first-run defaults, so these reads see sound 1 and
		// a language chosen from the system on a first launch.
		soundOn=PlayerPrefs.GetInt("sound");
		lang_w=PlayerPrefs.GetInt("lang");
		// Only the muted and Russian cases swap textures here. The textures assigned in the scene
		// therefore stand for sound on and English.
		if(soundOn==0) sound.texture=soundOffTexture;
		if(lang_w==1) lang.texture=ru_lang;
	}
	
	public void Update () {
		if (Input.touchCount > 0)
		{ // if at least 1 touch
			Touch touch=Input.GetTouch(0);
			if(touch.phase ==    TouchPhase.Began)
			{//tap has began
              // These checks are separate ifs, not else-ifs. If buttons overlap, the last match in
              // this order is the one stored in what.
              if(play.HitTest(touch.position))
				{
					what="play";
					// The pressed size is one step above the size restored on Ended: 22 against
					// 20, 11 against 10, and 9 against 8.
					play.GetComponent<buttonsAutosize>().AnimateSize(22);
					play.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
				}
			if(settings.HitTest(touch.position))
			{
				what="settings";
				settings.GetComponent<buttonsAutosize>().AnimateSize(11);
				settings.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
			}
			// Sound and language react only after the slide-out sets settingsEnabled.
			if(sound.HitTest(touch.position)&& settingsEnabled)
			{
				what="sound";
				sound.color=new Color(0.35f,0.35f,0.35f,0.5f);
			}
			if(lang.HitTest(touch.position)&& settingsEnabled)
			{
				what="lang";
				lang.color=new Color(0.35f,0.35f,0.35f,0.5f);
			}
			if(exit.HitTest(touch.position))
			{
				what="exit";
                exit.GetComponent<buttonsAutosize>().AnimateSize(11);
				exit.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
			}
			if(vk.HitTest(touch.position))
			{
				what="vk";
                vk.GetComponent<buttonsAutosize>().AnimateSize(9);
				vk.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
			}
			if(twitter.HitTest(touch.position))
			{
				what="twitter";
                twitter.GetComponent<buttonsAutosize>().AnimateSize(9);
				twitter.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
			}
			if(facebook.HitTest(touch.position))
			{
				what="facebook";
                facebook.GetComponent<buttonsAutosize>().AnimateSize(9);
				facebook.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
			}
			if(ok.HitTest(touch.position))
			{
				what="ok";
                ok.GetComponent<buttonsAutosize>().AnimateSize(9);
				ok.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
			}
			}
			if(touch.phase ==    TouchPhase.Ended)
			{
				// On the first play the intro flag is saved and a fade toward scene "1" starts
				// alongside the video. Later plays fade to "levels". Show only starts the fade,
				// and the load happens when the fade completes.
				if(what=="play" && play.HitTest(touch.position))
					if(PlayerPrefs.GetInt("intro") == 0) {
						PlayerPrefs.SetInt("intro", 1);
						sound_and_backgr.SoundPlay("click");
						sound_and_backgr.Show("1");
						ShowVideo();
					} else {
						sound_and_backgr.SoundPlay("click");
						sound_and_backgr.Show("levels");
					}
				if(what=="settings" && settings.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					showSettings=!showSettings;
				}
				if(what=="sound" && sound.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					// The click plays before the toggle. Turning sound off still clicks, because
					// effects are still on, but turning it back on is silent.
					soundOn=soundOn==0? 1:0;
					sound_and_backgr.SetSound(soundOn);
					PlayerPrefs.SetInt("sound",soundOn);
					sound.texture=soundOn==0? soundOffTexture:soundOnTexture;
				}
				if(what=="lang" && lang.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					lang_w=lang_w==0? 1:0;
					PlayerPrefs.SetInt ("lang", lang_w);
					lang.texture=lang_w==0 ? en_lang:ru_lang;
				}
				if(what=="exit" && exit.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					Application.Quit();
				}
				if(what=="vk" && vk.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					// Each share page gets Russian title and description only when lang_w is 1.
					Application.OpenURL("http://vk.com/share.php?url="+google_play_url+"&title="+(lang_w!=1? title_EN:title_RU)+"&description="+(lang_w!=1? description_EN:description_RU)+"&image="+icon_url);
				}
				if(what=="twitter" && twitter.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					Application.OpenURL("https://twitter.com/share?url="+google_play_url+"&text="+(lang_w!=1? description_EN:description_RU));
				}
				if(what=="facebook" && facebook.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					Application.OpenURL("https://www.facebook.com/sharer.php?p[title]="+(lang_w!=1? title_EN:title_RU)+"&p[summary]="+(lang_w!=1? description_EN:description_RU)+"&p[url]="+google_play_url+"&p[images][0]="+icon_url);
				}
				if(what=="ok" && ok.HitTest(touch.position))
				{
					sound_and_backgr.SoundPlay("click");
					Application.OpenURL("http://www.odnoklassniki.ru/dk?st.cmd=addShare&st.s=1&st._surl="+google_play_url);
				}
				// This reset runs after every Ended touch, whether or not a button fired.
				what=string.Empty;
				play.GetComponent<buttonsAutosize>().AnimateSize(20);
				settings.GetComponent<buttonsAutosize>().AnimateSize(10);
				exit.GetComponent<buttonsAutosize>().AnimateSize(10);
				vk.GetComponent<buttonsAutosize>().AnimateSize(8);
				twitter.GetComponent<buttonsAutosize>().AnimateSize(8);
				facebook.GetComponent<buttonsAutosize>().AnimateSize(8);
				ok.GetComponent<buttonsAutosize>().AnimateSize(8);
				play.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				settings.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				// Sound and language were dimmed by setting color directly, so they are restored
				// the same way rather than through buttonsAutosize.
				sound.color=new Color(0.5f,0.5f,0.5f,0.5f);
				lang.color=new Color(0.5f,0.5f,0.5f,0.5f);
				exit.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				vk.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				twitter.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				facebook.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				ok.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
			}
		}
		// Opening is staged: lang moves alone until l reaches 25, and only then does sound start
		// moving. At 70 units per second, l goes from 10 to 25 in about 0.21 s. s then needs about
		// 0.26 s to pass 28, and only at that point are taps enabled. Closing retracts both
		// together, and taps are disabled as soon as s drops below 28.
		if(showSettings)
			if(l<25)
			{
				l=Mathf.MoveTowards(l,45,70*Time.deltaTime);
				lang.GetComponent<buttonsAutosize>().Set(8,1,8,l);
			}
			else
			{
				l=Mathf.MoveTowards(l,45,70*Time.deltaTime);
				lang.GetComponent<buttonsAutosize>().Set(8,1,8,l);
				s=Mathf.MoveTowards(s,30,70*Time.deltaTime);
				sound.GetComponent<buttonsAutosize>().Set(8,1,8,s);
				if(s>28) settingsEnabled=true;
			}
		else
		{
			l=Mathf.MoveTowards(l,10,70*Time.deltaTime);
			lang.GetComponent<buttonsAutosize>().Set(8,1,8,l);
			s=Mathf.MoveTowards(s,10,70*Time.deltaTime);
			sound.GetComponent<buttonsAutosize>().Set(8,1,8,s);
			if(s<28) settingsEnabled=false;
		}
	}
 
    /// <summary>
    /// Plays the intro movie full screen on a black background with no playback controls.
    /// </summary>
    public void ShowVideo() {
        Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.Hidden);
    }
}
