/*
 * Keeps a single object alive across scene loads that owns every audio source and a full-screen
 * fade texture. SoundPlay and StarsSounds restart a named clip from its beginning, but only while
 * sound is on, and names they don't know are ignored. Show starts a fade of the texture's alpha
 * toward 0.6. Once the fade reaches 0.6, Update loads the requested level and clears show, so the
 * fade runs back to 0 in the new scene.
 */
using UnityEngine;
using System;
[System.Serializable]
public class sound_and_backgr : MonoBehaviour {
	public AudioSource click, but_1_on, but_1_off, button_2, won, lose, speed_toggle, spring, turn, score, star1, star2, star3, stars_2, stars_3, music;
	/// <summary>
	/// Update compares these names so music volume changes only when the loaded level changes.
	/// </summary>
	string l_name_cur="menu", l_name_last="menu";
	int soundIsOn=1;
	public void SetSound(int on)
	{
		soundIsOn=on;
		music.mute=soundIsOn!=1? true:false;
	}
	public void OnLevelWasLoaded()
	{
		// This object survives loads, so a score sound still playing is stopped rather than
		// carried into the next scene.
		if(score.isPlaying) score.Stop();
	}
	public void SoundPlay(string sound)
	{
		// Stop before Play restarts a clip from the start if it is triggered again while still
		// playing.
		if(soundIsOn!=0)
			if(sound=="click") {click.Stop();click.Play();}
			else
		if(sound=="but_1_on"){but_1_on.Stop();but_1_on.Play();}
			else
		if(sound=="but_1_off") {but_1_off.Stop();but_1_off.Play();}
			else
		if(sound=="button_2") {button_2.Stop();button_2.Play();}
			else
		if(sound=="won") {won.Stop();won.Play();}
			else
		if(sound=="lose") {lose.Stop();lose.Play();}
			else
		if(sound=="speed_toggle") {speed_toggle.Stop();speed_toggle.Play();}
			else
		if(sound=="spring") {this.spring.Stop();this.spring.Play();}
			else
		if(sound=="turn") {this.turn.Stop();this.turn.Play();}
			else
		if(sound=="score") {score.Stop();score.Play();}
	}
	public void SoundStop(string sound)
	{
		if(soundIsOn!=0)
			if(sound=="score") score.Stop();
	}
	public void StarsSounds(string sound)
	{
		if(soundIsOn!=0)
			if(sound=="star1" || sound=="stars_1") {star1.Stop();star1.Play();}
			else
		if(sound=="star2") {star2.Stop();star2.Play();}
			else
		if(sound=="star3") {star3.Stop();star3.Play();}
			else
		if(sound=="stars_2") {stars_2.Stop();stars_2.Play();}
			else
		if(sound=="stars_3") {stars_3.Stop();stars_3.Play();}
	}
	public void Awake()
	{
		// A missing key reads as 0, so these defaults are written only on the very first launch.
		if(PlayerPrefs.GetInt("first_run")!=1)
		{
			PlayerPrefs.SetInt("first_run",1);
			PlayerPrefs.SetInt("sound",1);
			int lang_w=0;
			switch(Application.systemLanguage)
			{
			case SystemLanguage.Russian:
			case SystemLanguage.Belarusian:
			// Russian, Belarusian and Ukrainian system languages select language 1, and all others
			// keep 0.
			case SystemLanguage.Ukrainian: lang_w=1; break;
			}
			PlayerPrefs.SetInt("lang",lang_w);
		}
		soundIsOn=PlayerPrefs.GetInt("sound");
		music.mute=soundIsOn!=1? true:false;
		// The menu checks whether this object exists before creating one, which keeps a single
		// instance across scene changes.
		DontDestroyOnLoad(this.gameObject);
		this.gameObject.SendMessage("RequestInterstitial");
	}
	private bool show;
	public void Update()
	{
		l_name_cur=Application.loadedLevelName;
		if(l_name_last != l_name_cur)
		{
			l_name_last = l_name_cur;
			// The "menu" and "levels" scenes play music at full volume, and every other scene
			// plays it at half.
			if(l_name_cur=="menu" || l_name_cur=="levels") music.volume=1; else music.volume=0.5f;
		}
		IsLevelWasLoaded();
		if(show)
		{
			// Fading in at 2 per second takes 0.3 s from alpha 0 to 0.6. Fading out at 1 per
			// second takes 0.6 s back to 0.
			float r=Mathf.MoveTowards(guiTexture.color.a,0.6f,2*Time.deltaTime);
			Color col=guiTexture.color;
			col.a=r;
			guiTexture.color=col;
		}
		else
		{
			float r=Mathf.MoveTowards(guiTexture.color.a,0,1*Time.deltaTime);
			Color col=guiTexture.color;
			col.a=r;
			guiTexture.color=col;
		}
	}
	private string level_to_load=string.Empty;
	public void IsLevelWasLoaded()
	{
		if(show)
			if(guiTexture.color.a==0.6f){Application.LoadLevel(level_to_load);show=false;}
	}
	public void Hide() {show=false;}
	/// <summary>
	/// Only records the level and starts the fade. The load is deferred until the screen is
	/// covered.
	/// </summary>
	public void Show(string l) {show=true; level_to_load=l;}
}
