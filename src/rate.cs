/*
 * Shows a rate-the-game panel half a second after the scene starts, if show_rate is 1 and
 * when_show_rate is not "never". While shown, the panel slides down to y 0 and pushes otherGUI off
 * to -1.1. When hidden, both move back. Its buttons use the same began and ended matching as the
 * menu. The answers are saved in PlayerPrefs, and they decide whether a later Start shows the
 * panel again.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class rate : MonoBehaviour {
	public GUITexture rate_button, rate_background, bd, later, never;
	public GUIText rate_text, later_text, never_text;
	public Texture2D normalTexture, activeTexture;
	bool show;
	/// <summary>
	/// Same role as in the menu: it names the button pressed at Began, and Ended acts only if the
	/// finger is still on it.
	/// </summary>
	string what=string.Empty, URL="https://play.google.com/store/apps/details?id=com.OBLEREX.TurtleJack";
	int soundOn, lang_w;
	sound_and_backgr sound_and_backgr;
	public Transform otherGUI;
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the half-second wait delays the panel
	/// without blocking the frame.
	/// </summary>
	public IEnumerator Start() {
		sound_and_backgr=(sound_and_backgr)GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr");
		soundOn=PlayerPrefs.GetInt("sound");
		lang_w=PlayerPrefs.GetInt("lang");
		rate_text.text=lang_w==1? "оценить":"rate";
		later_text.text=lang_w==1? "позже":"later";
		never_text.text=lang_w==1? "нет, спасибо":"no, thanks";
		if(PlayerPrefs.GetInt("show_rate")==1 && PlayerPrefs.GetString("when_show_rate")!="never")
		{
			yield return new WaitForSeconds(0.5f);
			show=true;
		}
	}
	public void Update () {
        // Unity reports the Android back key as Escape. Back dismisses an open panel as "later",
        // and otherwise quits the app.
        if (Input.GetKeyUp(KeyCode.Escape))
		{
			sound_and_backgr.SoundPlay("click");
			if(show==true)
			{
				show=false;
				PlayerPrefs.SetString ("when_show_rate","later");
				// Clearing show_rate stops Start from showing the panel again until something sets
				// it back to 1.
				PlayerPrefs.SetInt ("show_rate",0);
			}
			else Application.Quit();
		}
		if (Input.touchCount > 0)
		{
			Touch touch=Input.GetTouch(0);
			if(touch.phase ==    TouchPhase.Began)
			{
              if(rate_button.HitTest(touch.position))
				{
					what="rate_button";
					rate_button.GetComponent<buttonsAutosize>().AnimateSize(11);
					rate_button.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.35f,0.35f,0.35f,0.5f));
				}
			if(bd.HitTest(touch.position))
			{
				what="rate";
				bd.texture=activeTexture;
			}
			if(later.HitTest(touch.position))
			{
				what="later";
				later.texture=activeTexture;
			}
			if(never.HitTest(touch.position))
			{
				what="never";
				never.texture=activeTexture;
			}
			}
			if(touch.phase ==    TouchPhase.Ended)
			{
				// This button opens the store but leaves both prefs unchanged, so the panel
				// returns the next time Start runs.
				if(what=="rate_button" && rate_button.HitTest(touch.position))
				{
					show=false;					
					sound_and_backgr.SoundPlay("click");					
					Application.OpenURL(URL);
				}
				// Tapping bd rates and stores "never", which permanently fails Start's condition.
				if(what=="rate" && bd.HitTest(touch.position))
				{
					show=false;
					PlayerPrefs.SetString ("when_show_rate","never");
					sound_and_backgr.SoundPlay("click");
					Application.OpenURL(URL);
				}
				if(what=="later" && later.HitTest(touch.position))
				{
					show=false;
					PlayerPrefs.SetString ("when_show_rate","later");
					PlayerPrefs.SetInt ("show_rate",0);
					sound_and_backgr.SoundPlay("click");
				}
				if(what=="never" && never.HitTest(touch.position))
				{
					show=false;
					PlayerPrefs.SetString ("when_show_rate","never");
					sound_and_backgr.SoundPlay("click");
				}
				what=string.Empty;
				// Resets every button after each Ended touch, whether or not anything fired.
				rate_button.GetComponent<buttonsAutosize>().AnimateSize(10);
				rate_button.GetComponent<buttonsAutosize>().AnimateColor(new Color(0.5f,0.5f,0.5f,0.5f));
				bd.texture=normalTexture;
				later.texture=normalTexture;
				never.texture=normalTexture;
			}
		}
		// Both objects move at 2 units per second, so the 1.1 offset takes about 0.55 s in either
		// direction.
		if(!show)
		{
			float v=Mathf.MoveTowards(transform.position.y,1.1f,2*Time.deltaTime);
			Vector3 posi=transform.position;
			posi.y=v;
			transform.position=posi;
			float v1=Mathf.MoveTowards(otherGUI.position.y,0,2*Time.deltaTime);
			Vector3 posi1=otherGUI.position;
			posi1.y=v1;
			otherGUI.position=posi1;
		}
		else
		if(show==true)
		{
			float v=Mathf.MoveTowards(transform.position.y,0,2*Time.deltaTime);
			Vector3 posi=transform.position;
			posi.y=v;
			transform.position=posi;
			float v1=Mathf.MoveTowards(otherGUI.position.y,-1.1f,2*Time.deltaTime);
			Vector3 posi1=otherGUI.position;
			posi1.y=v1;
			otherGUI.position=posi1;
		}
	}
}
