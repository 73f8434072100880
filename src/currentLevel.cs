/*
 * Shows the loaded scene's name in the assigned GUIText at start.
 */
using UnityEngine;

[System.Serializable]
public class currentLevel : MonoBehaviour
{
	public GUIText levelText;
	
	public virtual void Start () {
		levelText.text = Application.loadedLevelName;
	}
}
