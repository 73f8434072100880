using UnityEngine;

/// <summary>
/// Places a GUIText in parts of the screen.
/// </summary>
[System.Serializable]
public class GUITextAutosize : MonoBehaviour {
	public void Set(float x, float y) {
		// The text's position is x %, y % of the screen.
		Vector3 pos = transform.position;
		pos.x = x / 100;
		pos.y = y / 100;
		transform.position = pos;
	}
}
