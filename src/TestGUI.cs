/*
 * Draws two buttons from layout rects designed for a 640x1136 screen and scales them to the real
 * screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestGUI : MonoBehaviour {

	const float baseW = 640f;
	const float baseH = 1136f;

	[SerializeField]
	GUISkin skin = null;

	[SerializeField]
	Rect overDefRect;

	Rect overRect;
	
	[SerializeField]
	Rect walkDefRect;
	
	Rect walkRect;


	// Use this for initialization
	void Start () {
		// The rects are scaled only once in Start, so later screen size changes are not followed.
		overRect = GetNewRect(overDefRect, Screen.width, Screen.height, baseW, baseH);
		walkRect = GetNewRect(walkDefRect, Screen.width, Screen.height, baseW, baseH);
	}
	
	void OnGUI(){

		if (GUI.Button(overRect, string.Empty, skin.GetStyle("OverView"))) {
			Debug.Log("Over");
		}

		if(GUI.Button(walkRect, string.Empty, skin.GetStyle("WalkingView"))) {
			Debug.Log("Walk");
		}
	}
	
	/// <summary>
	/// Scales uniformly by the smaller ratio and keeps offsets from the center. On a 1280x1136
	/// screen k is 1, so org (0,0,100,100) becomes (320,0,100,100) and the layout is centered with
	/// empty space at the sides.
	/// </summary>
	Rect GetNewRect(Rect org, float destW, float destH, float baseW, float baseH) {

		float sw = destW / baseW;
		float sh = destH / baseH;

		float k = 0;

		if (sw > sh) {
			k = sh;
		} else {
			k = sw;
		}

		float x = destW / 2 + (org.x - baseW / 2) * k;
		float y = destH / 2 + (org.y - baseH / 2) * k;
		float w = org.width * k;
		float h = org.height * k;

		return new Rect(x, y, w, h);
	}
}
