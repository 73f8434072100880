/*
 * Runs one level's on-screen interface: the play-time countdown, collecting up to three stars by
 * touch, and the win and lose screens with their restart, level-menu and next-level buttons. Other
 * code reports the outcome through DetectState, and Update then picks one of three modes each
 * frame: normal play, the OnFinish coroutine, or OnLoose. OnFinish and OnLoose share the r, m and
 * needOnce fields, so their button slide-in and one-time setup run only once per level load.
 * Results are kept in PlayerPrefs under "opened", "stars_" plus the level number and "score_" plus
 * the level number.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class levelScript : MonoBehaviour {
	public GUITexture restartButton;
	public GUIText restartButtonText;
	public GUITexture menuLevelsButton;
	public Texture2D textureNormal;
	public Texture2D textureActive;
	/// <summary>
	/// Holds which button a touch began on ("restart", "menuLevels", "nextLevel" or empty); a
	/// release fires that button only if it ends over the same one.
	/// </summary>
	private string what = "";
	public spriteAnimation star1;
	public spriteAnimation star2;
	public spriteAnimation star3;
	private bool star1Touched;
	private bool star2Touched;
	private bool star3Touched;
	private bool star1Ready;
	private bool star2Ready;
	private bool star3Ready;
	private int foundStarsCount = 0;
	/// <summary>
	/// Counts stars in the order they were tapped, so the first tap plays "star1" whichever star it
	/// hits.
	/// </summary>
	private int foundStarsSound = 0;
	public GUIText score;
	/// <summary>
	/// Time score: 300 at load, dropping 2 per second to a floor of 0; for example after 40 s it is
	/// 220.
	/// </summary>
	private int scoreCount = 300;
	public spriteAnimation stars;
	/// <summary>
	/// Set when a star lands, so the stars counter sprite advances once on the next check.
	/// </summary>
	private bool canAnimate = false;
	
	private bool finished;
	private bool loose;
  	private Vector3 rayPos;
	private RaycastHit[] hits;
	private string hitName;
	public GUITexture nextLevelButton;
	public GUIText nextLevelText;
	public GUITexture speedToggle;

	public GUITexture levelCompleteBackground;
	public GUITexture transparentBackground;
	public GUITexture levelInterfaceBackground;
	public GUIText menuLevelText;
	public GUIText restartText;
	public GUIText highScore;
	public ParticleSystem particle1;
	public ParticleSystem particle2;
	public ParticleSystem particle3;
	public GameObject balloons;
	private int lang;
	private sound_and_backgr sound_and_backgr;
	private int tempScore = 0;
	private int currentLevel;
	/// <summary>
	/// Guards the one-time setup in OnFinish and OnLoose, which run again on every frame after the
	/// outcome.
	/// </summary>
	private bool needOnce;
	private bool scoreIsAnim;
	
	/// <summary>
	/// With "speedTutorial" still 0, the speed toggle is moved to y = 10, outside the GUI viewport.
	/// The scene named "4" brings it back to y = 1 and stores 1, so later scenes keep the toggle
	/// where the scene placed it.
	/// </summary>
	public void Start () {
		if(PlayerPrefs.GetInt("speedTutorial", 0) == 0){
			int speedTutorialY = 10;
			Vector3 togglePos = speedToggle.transform.position;
			togglePos.y = speedTutorialY;
			speedToggle.transform.position = togglePos;
			
			if(Application.loadedLevelName == "4"){
				PlayerPrefs.SetInt("speedTutorial", 1);
				speedTutorialY = 1;
				
				togglePos = speedToggle.transform.position;
				togglePos.y = speedTutorialY;
				speedToggle.transform.position = togglePos;
			}
		}
		
		// Labels are English when "lang" is 0 and Russian for any other value.
		sound_and_backgr = (sound_and_backgr)GameObject.Find("sound_and_backgr").GetComponent("sound_and_backgr");
		lang = PlayerPrefs.GetInt("lang", 0);
		restartButtonText.text = lang == 0 ? "restart" : "заново";
		nextLevelText.text = lang == 0 ? "next" : "дальше";
		menuLevelText.text = lang == 0 ? "levels" : "уровни";
	}
	
	/// <summary>
	/// If both flags are true, Update treats the level as finished, since it checks finished first.
	/// </summary>
	public void DetectState(bool f, bool l) {
	 	finished = f;
	 	loose = l;
	}
	
	public void Update () {
		// Escape goes to the level menu in every state, even during the end screens.
		if(Input.GetKeyUp (KeyCode.Escape)){
			sound_and_backgr.SoundPlay("click");
			sound_and_backgr.Show("levels");
		}

		if((!finished) && (!loose)){
			scoreCount = (int)(300 - (Time.timeSinceLevelLoad * 2) < 0 ? 0 : 300 - (Time.timeSinceLevelLoad * 2));
			score.text = (lang == 0 ? "time: " : "время: ") + scoreCount;
			// A touch sets what and highlights a button when it begins; a button acts only when
			// the touch ends over it. Any touch that ends resets both textures and clears what.
			foreach(Touch touch in Input.touches){
				if(touch.phase == TouchPhase.Began){
					if(restartButton.HitTest(touch.position)){
						what = "restart";
						restartButton.texture = textureActive;
					}else if(menuLevelsButton.HitTest(touch.position)){
						what = "menuLevels";
						menuLevelsButton.texture = textureActive;
					}
					
					// The ray starts at the touch's world point and runs 50 units along +z. The
					// break after a star is collected means one touch collects at most one star.
					rayPos = Camera.main.ScreenToWorldPoint(touch.position);
					hits = Physics.RaycastAll(rayPos, new Vector3(0, 0, 1), 50);
					foreach(RaycastHit hit in hits){
						 hitName = hit.collider.name;
					
						if(!(star1Touched) && (hitName == star1.collider.name)){
							sound_and_backgr.StarsSounds("star" + (++foundStarsSound));
							star1Touched = true;
							star1.Play();
							Vector3 starPos = star1.transform.position;
							// z = -3 pulls the collected star toward the camera, in front of the
							// level, for its flight.
							starPos.z = -3;
							star1.transform.position = starPos;
							break;
						}
						if(!(star2Touched) && (hitName == star2.collider.name)){
							sound_and_backgr.StarsSounds("star" + (++foundStarsSound));
							star2Touched = true;
							star2.Play();
							Vector3 starPos = star2.transform.position;
							starPos.z = -3;
							star2.transform.position = starPos;
							break;
						}
						if(!(star3Touched) && (hitName == star3.collider.name)){
							sound_and_backgr.StarsSounds("star" + (++foundStarsSound));
							star3Touched = true;
							star3.Play();
							Vector3 starPos = star3.transform.position;
							starPos.z = -3;
							star3.transform.position = starPos;
							break;
						}
					}
				}
				if(touch.phase == TouchPhase.Ended){
					if((what == "restart") && restartButton.HitTest(touch.position)){
						sound_and_backgr.SoundPlay("click");
						sound_and_backgr.Show(Application.loadedLevelName);
					}else if((what == "menuLevels") && menuLevelsButton.HitTest(touch.position)){
						sound_and_backgr.SoundPlay("click");
						sound_and_backgr.Show("levels");
					}
					restartButton.texture = textureNormal;
					menuLevelsButton.texture = textureNormal;
					what = "";
				}
			}
			
			// Once the star's sprite animation reports paused, it flies to (2, -5.5, -3) at 12
			// units/s, spinning 1000°/s with its child particles on. It stops moving at y = -5.5.
			if(star1Touched){
				if(star1.IsPaused()){
					if (star1.transform.position.y > -5.5f){
						if(!(star1.transform.GetChild(0).particleSystem.isPlaying)){
							star1.transform.GetChild(0).particleSystem.Play();
						}
						star1.transform.position = Vector3.MoveTowards(star1.transform.position, new Vector3(2, -5.5f, -3), 12 * Time.deltaTime);	
			 			star1.transform.Rotate(Vector3.forward * 1000 * Time.deltaTime);
					}
				}
			}
			
			// This check reads only the y position, not star1Touched. At y ≤ -4.5 the star counts
			// as found, which is before the flight ends at -5.5.
			if(!star1Ready){
				if(star1.transform.position.y <= -4.5f){
					star1.transform.GetChild(0).particleSystem.Stop();
					foundStarsCount++;
					star1Ready = canAnimate = true;
				 }
			}
			
			
			if(star2Touched){
				if(star2.IsPaused()){
					if (star2.transform.position.y > -5.5f){
						if(!(star2.transform.GetChild(0).particleSystem.isPlaying)){
							star2.transform.GetChild(0).particleSystem.Play();
						}
						star2.transform.position = Vector3.MoveTowards(star2.transform.position, new Vector3(2, -5.5f, -3), 12 * Time.deltaTime);	
			 			star2.transform.Rotate(Vector3.forward * 1000 * Time.deltaTime);
					}
				}
			}
			
			if(!star2Ready){
				if(star2.transform.position.y <= -4.5f){
					star2.transform.GetChild(0).particleSystem.Stop();
					foundStarsCount++;
					star2Ready = canAnimate = true;
				 }
			}
			
			if(star3Touched){
				if(star3.IsPaused()){
					if (star3.transform.position.y > -5.5f){
						if(!(star3.transform.GetChild(0).particleSystem.isPlaying)){
							star3.transform.GetChild(0).particleSystem.Play();
						}
						star3.transform.position = Vector3.MoveTowards(star3.transform.position, new Vector3(2, -5.5f, -3), 12 * Time.deltaTime);	
			 			star3.transform.Rotate(Vector3.forward * 1000 * Time.deltaTime);
					}
				}
			}
			
			if(!star3Ready){
				if(star3.transform.position.y <= -4.5f){
					star3.transform.GetChild(0).particleSystem.Stop();
					foundStarsCount++;
					star3Ready = canAnimate = true;
				 }
			}
			
			// The counter sprite shows frames 6–11 for the second star and 11–16 for the third;
			// the first star plays its preset range. If two stars land in the same frame, the
			// count jumps by two and only the final count's range plays.
			if(canAnimate){
				canAnimate = false;
				if(foundStarsCount == 1) stars.Play();
				if(foundStarsCount == 2){
					stars.SetStartEnd(6, 11);
					stars.SetAnimation();
					stars.Play();
				}
				if(foundStarsCount == 3){
					stars.SetStartEnd(11, 16);
					stars.SetAnimation();
					stars.Play();
				}
			}
		}else if(finished){
			// A new coroutine starts every frame while finished; needOnce keeps later ones from
			// repeating the setup block.
			StartCoroutine(OnFinish());
		}else if(loose){
			OnLoose();
		}
	}
	
	/// <summary>
	/// r and m are the slide-in positions of the restart and menu buttons. r goes from -10 to 50,
	/// then m from 110 to 50, each at 200 per second, about 0.3 s apiece. MoveTowards lands exactly
	/// on 50, so the != tests end.
	/// </summary>
	private float r = -10;
	private float m = 110;
	private float t = 110;
	
	public IEnumerator OnFinish () {
		if(r != 50){
			r = Mathf.MoveTowards(r, 50, 200 * Time.deltaTime);
			restartButton.GetComponent<buttonsAutosize>().Set (20, 4, r, 35);
			restartText.GetComponent<GUITextAutosize>().Set (r, 32);
			
			menuLevelsButton.GetComponent<buttonsAutosize>().Set (20, 4, 110, 25);
			menuLevelText.GetComponent<GUITextAutosize>().Set (110, 22);
		}else if(m != 50){
			m = Mathf.MoveTowards(m, 50, 200 * Time.deltaTime);
			menuLevelsButton.GetComponent<buttonsAutosize>().Set (20, 4, m, 25);
			menuLevelText.GetComponent<GUITextAutosize>().Set (m, 22);
		}
		
		if(!needOnce){
			// Final score is time score × 10 plus 500 per star; for example a time score of 220
			// with 2 stars gives 2200 + 1000 = 3200.
			scoreCount = scoreCount * 10 + foundStarsCount * 500;
			int opened = PlayerPrefs.GetInt("opened");
			currentLevel = UnityBuiltins.parseInt(Application.loadedLevelName);
			int bestScore = PlayerPrefs.GetInt("score_" + currentLevel);
			// "opened" keeps the highest level number finished. Star and score records are only
			// raised, never lowered.
			if(currentLevel > opened) PlayerPrefs.SetInt("opened", currentLevel);
			
			if(foundStarsCount > PlayerPrefs.GetInt("stars_" + currentLevel)) PlayerPrefs.SetInt("stars_" + currentLevel, foundStarsCount);
			
			if(scoreCount > bestScore){
				highScore.text = lang == 0 ? "new highscore" : "новый рекорд";
				PlayerPrefs.SetInt("score_" + currentLevel, scoreCount);
			}else highScore.text = (lang == 0 ? "highScore: " : "рекорд: ") + bestScore;
			

			sound_and_backgr.SoundPlay("won");
			Vector3 pos = highScore.transform.position;
			pos.y = 0;
			highScore.transform.position = pos;
			highScore.material.color = new Color(1, 0, 0, 1);
			score.GetComponent<GUITextAutosize>().Set (40, 60);
			pos = speedToggle.transform.position;
			pos.y = 10;
			speedToggle.transform.position = pos;
			pos = nextLevelButton.transform.position;
			pos.y = 0;
			nextLevelButton.transform.position = pos;
			pos = nextLevelText.transform.position;
			pos.y = 0;
			nextLevelText.transform.position = pos;
			
			pos = stars.transform.position;
			pos.x = 0;
			stars.transform.position = pos;
			pos = stars.transform.position;
			pos.y = 2.5f;
			stars.transform.position = pos;
			stars.transform.localScale = new Vector3(1.5f, 1.5f, 1);
			// The end-screen star sprite is set to frames 1 up to 6, 11 or 16 for 1, 2 or 3 stars,
			// and 1–1 for none. It stays stopped until the Play after both waits.
			stars.SetStartEnd(1, foundStarsCount == 1 ? 6 : (foundStarsCount == 2 ? 11 : (foundStarsCount == 3 ? 16 : 1)));
			stars.SetAnimation();
			stars.Stop();

			needOnce = true;
			
			// tempScore is still 0 here, so "0" is shown. Setting it to scoreCount next stops the
			// count-up below during the first 0.7 s wait, and the else branch sets scoreIsAnim.
			score.text = (lang == 0 ? "score: " : "очки: ") + tempScore;
			tempScore = scoreCount;
			yield return new WaitForSeconds(0.7f);
			sound_and_backgr.SoundPlay("score");
			// After the wait, scoreIsAnim false and tempScore 0 restart the count-up. Later frames
			// raise the score by 2000 per second, about 1.6 s for 3200, and stop the "score" sound
			// once it is reached.
			scoreIsAnim = false;
			
			tempScore = 0;
			// Only used when at least one star was found, so the "stars_3" fallback for zero stars
			// is never played.
			string s_temp = foundStarsCount == 1 ? "stars_1" : (foundStarsCount == 2 ? "stars_2" : "stars_3");
			yield return new WaitForSeconds(0.7f);
			if(foundStarsCount > 0){
				if(foundStarsCount == 3){
					GameObject balloons = (GameObject)Instantiate(this.balloons);
					balloons.animation.Play();
				}
				sound_and_backgr.StarsSounds(s_temp);
			}
			stars.Play();
			StartCoroutine(StarsParticles());
		}
		
		if((!scoreIsAnim) && (tempScore != scoreCount)){
			tempScore = (int)Mathf.MoveTowards(tempScore, scoreCount, 2000 * Time.deltaTime);
			score.text = (lang == 0 ? "score: " : "очки: ") + tempScore;
		}else if(!scoreIsAnim){
			sound_and_backgr.SoundStop("score");
			scoreIsAnim = true;
		}
		
		
		// Both overlays fade toward half opacity at 1 per second; the in-level interface fades out
		// at 2 per second.
		Color color = levelCompleteBackground.color;
		color.a = Mathf.MoveTowards(levelCompleteBackground.color.a, 0.5f, 1.0f * Time.deltaTime);
		levelCompleteBackground.color = color;
		color = transparentBackground.color;
		color.a = Mathf.MoveTowards(transparentBackground.color.a, 0.5f, 1.0f * Time.deltaTime);
		transparentBackground.color = color;
		
		color = levelInterfaceBackground.color;
		color.a = Mathf.MoveTowards(levelInterfaceBackground.color.a, 0, 2 * Time.deltaTime);
		levelInterfaceBackground.color = color;
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began){
				if(restartButton.HitTest(touch.position)){
					what = "restart";
					restartButton.texture = textureActive;
				}else if(menuLevelsButton.HitTest(touch.position)){
					what = "menuLevels";
					menuLevelsButton.texture = textureActive;
				}else if(nextLevelButton.HitTest(touch.position)){
					what = "nextLevel";
					nextLevelButton.texture = textureActive;
				}
			}
			if(touch.phase == TouchPhase.Ended){
				if((what == "restart") && restartButton.HitTest(touch.position)){
					sound_and_backgr.SoundPlay("click");
					GameObject.Find("sound_and_backgr").SendMessage("ShowInterstitial");
					sound_and_backgr.Show(Application.loadedLevelName);
				}else if((what == "menuLevels") && menuLevelsButton.HitTest(touch.position)){
					sound_and_backgr.SoundPlay("click");
					GameObject.Find("sound_and_backgr").SendMessage("ShowInterstitial");
					sound_and_backgr.Show("levels");
				}else if((what == "nextLevel") && nextLevelButton.HitTest(touch.position)){
					sound_and_backgr.SoundPlay("click");
					GameObject.Find("sound_and_backgr").SendMessage("ShowInterstitial");
					// Level 30 leads to the "final" scene. Any other level loads the scene named
					// one number higher, such as "12" after "11".
					if(currentLevel == 30)
						sound_and_backgr.Show("final");
					else
						sound_and_backgr.Show(((1 + UnityBuiltins.parseInt(Application.loadedLevelName)).ToString()));
				}
				
				restartButton.texture = textureNormal;
				menuLevelsButton.texture = textureNormal;
				nextLevelButton.texture = textureNormal;
				what = "";
			}
		}
		
	}
	
	public void OnLoose(){
		if(r != 50){
			r = Mathf.MoveTowards(r, 50, 200 * Time.deltaTime);
			restartButton.GetComponent<buttonsAutosize>().Set (20, 4, r, 35);
			restartText.GetComponent<GUITextAutosize>().Set (r, 32);
			
			menuLevelsButton.GetComponent<buttonsAutosize>().Set (20, 4, 110, 25);
			menuLevelText.GetComponent<GUITextAutosize>().Set (110, 22);
		}else if(m != 50){
			m = Mathf.MoveTowards(m, 50, 200 * Time.deltaTime);
			menuLevelsButton.GetComponent<buttonsAutosize>().Set (20, 4, m, 25);
			menuLevelText.GetComponent<GUITextAutosize>().Set (m, 22);
		}
		
		// Reads the stored best score for display only; nothing is written to PlayerPrefs on a
		// loss.
		if(!needOnce){
			currentLevel = UnityBuiltins.parseInt(Application.loadedLevelName);
			int highScore = PlayerPrefs.GetInt("score_" + currentLevel);
			this.highScore.text = (lang == 0 ? "highScore: " : "рекорд: ") + highScore;

			sound_and_backgr.SoundPlay("lose");
			Vector3 pos = this.highScore.transform.position;
			pos.y = 0;
			this.highScore.transform.position = pos;
			this.highScore.material.color = new Color(1, 0, 0, 1);
			score.GetComponent<GUITextAutosize>().Set (40, 60);
			pos = speedToggle.transform.position;
			pos.y = 10;
			speedToggle.transform.position = pos;
			pos = nextLevelButton.transform.position;
			// y = 10 puts the next-level button, its text and the stars counter outside the
			// viewport, since a loss has no next level.
			pos.y = 10;
			nextLevelButton.transform.position = pos;
			pos = nextLevelText.transform.position;
			pos.y = 10;
			nextLevelText.transform.position = pos;
			pos = stars.transform.position;
			pos.y = 10;
			stars.transform.position = pos;
			needOnce = true;
		}
		
		// Rewritten every frame, replacing the time display.
		score.text = lang == 0 ? "you lose" : "вы проиграли";
		
		Color color = levelCompleteBackground.color;
		color.a = Mathf.MoveTowards(levelCompleteBackground.color.a, 0.5f, 1.0f * Time.deltaTime);
		levelCompleteBackground.color = color;
		color = transparentBackground.color;
		color.a = Mathf.MoveTowards(transparentBackground.color.a, 0.5f, 1.0f * Time.deltaTime);
		transparentBackground.color = color;
		
		color = levelInterfaceBackground.color;
		color.a = Mathf.MoveTowards(levelInterfaceBackground.color.a, 0, 2 * Time.deltaTime);
		levelInterfaceBackground.color = color;
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began){
				if(restartButton.HitTest(touch.position)){
					what = "restart";
					restartButton.texture = textureActive;
				}else if(menuLevelsButton.HitTest(touch.position)){
					what = "menuLevels";
					menuLevelsButton.texture = textureActive;
				}
			}
			if(touch.phase == TouchPhase.Ended){
				if((what == "restart") && restartButton.HitTest(touch.position)){
					sound_and_backgr.SoundPlay("click");
					sound_and_backgr.Show(Application.loadedLevelName);
				}else if((what == "menuLevels") && menuLevelsButton.HitTest(touch.position)){
					sound_and_backgr.SoundPlay("click");
					sound_and_backgr.Show("levels");
				}
				restartButton.texture = textureNormal;
				menuLevelsButton.texture = textureNormal;
				what = "";
			}
		}
		
	}
	
	/// <summary>
	/// Fires one particle system per found star, at about 0.2 s, 0.45 s and 0.7 s after the
	/// coroutine starts.
	/// </summary>
	public IEnumerator StarsParticles(){
	if(foundStarsCount > 0){
		yield return new WaitForSeconds(0.2f);
		particle1.Play();
	}
	if(foundStarsCount > 1){
		yield return new WaitForSeconds(0.25f);
		particle2.Play();
	}
	if(foundStarsCount > 2){
		yield return new WaitForSeconds(0.25f);
		particle3.Play();
	}
}
}
