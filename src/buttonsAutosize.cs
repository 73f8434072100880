using UnityEngine;

/// <summary>
/// Lays a GUITexture out in parts of the screen: its centre at x %, y % of the screen, its width
/// size % of the screen's width and its height that width divided by ratio. The layout goes into
/// pixelInset alone, so moving the element's transform or its parent still moves it.
/// </summary>
[System.Serializable]
public class buttonsAutosize : MonoBehaviour {
	// The scene's layout, applied at Start; GetDefaultX and GetDefaultY return its place.
	public float size = 10, ratio = 1, x = 50, y = 50;
	private float curSize, curRatio, curX, curY, targetSize;
	private Color targetColor;
	private bool colorAnimated;

	public void Start() {
		Set(size, ratio, x, y);
	}

	public void Update() {
		// An animated size changes by 20 % of the screen's width a second and a colour by 1 a
		// second on each channel; the ratio and the centre stay.
		if (curSize != targetSize) {
			curSize = Mathf.MoveTowards(curSize, targetSize, 20 * Time.deltaTime);
			Layout();
		}
		if (colorAnimated) {
			Color c = guiTexture.color;
			c = new Color(Mathf.MoveTowards(c.r, targetColor.r, Time.deltaTime), Mathf.MoveTowards(c.g, targetColor.g, Time.deltaTime),
			              Mathf.MoveTowards(c.b, targetColor.b, Time.deltaTime), Mathf.MoveTowards(c.a, targetColor.a, Time.deltaTime));
			guiTexture.color = c;
			colorAnimated = c.r != targetColor.r || c.g != targetColor.g || c.b != targetColor.b || c.a != targetColor.a;
		}
	}

	public void Set(float s, float r, float px, float py) {
		curSize = targetSize = s;
		curRatio = r;
		curX = px;
		curY = py;
		Layout();
	}

	public void AnimateSize(float s) {
		targetSize = s;
	}

	public void AnimateColor(Color c) {
		targetColor = c;
		colorAnimated = true;
	}

	public float GetDefaultX() {
		return x;
	}

	public float GetDefaultY() {
		return y;
	}

	void Layout() {
		float w = curSize * Screen.width / 100;
		float h = w / curRatio;
		guiTexture.pixelInset = new Rect(curX * Screen.width / 100 - w / 2, curY * Screen.height / 100 - h / 2, w, h);
	}
}
