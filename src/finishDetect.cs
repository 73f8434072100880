/*
 * When a turtle's foot collider enters this trigger, reports a loss or a win to the level script;
 * a win also counts levels in player preferences.
 */
using UnityEngine;

[System.Serializable]
public class finishDetect : MonoBehaviour
{
	public levelScript lvlScript;
	public bool detectLoose;
	bool loose;
	bool once;

	public virtual void OnTriggerEnter( Collider other  )	{
		// The once flag lets the trigger report at most one time.
		if (!once)
		if (detectLoose)
		{
			if (other.transform.root.name == "turtle" && other.collider.name == "footCollider")
			{
				lvlScript.DetectState(false, true);
				once = true;
			}
		}
		else
		{
			if (other.transform.root.name == "turtle" && other.collider.name == "footCollider")
			{	
				lvlScript.DetectState(true, false);
				once = true;
				
				if (PlayerPrefs.GetInt("show_rate") == 0)
					PlayerPrefs.SetInt("levelCounter", 1 + PlayerPrefs.GetInt("levelCounter"));
					
				// The third counted win resets the counter to 0 and sets show_rate to 1, which
				// stops further counting.
				if (PlayerPrefs.GetInt("levelCounter") >= 3)
				{
					PlayerPrefs.SetInt("levelCounter", 0);
					PlayerPrefs.SetInt("show_rate", 1);
				}
			}
		}
	}
}
