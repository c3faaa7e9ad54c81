using UnityEngine;

/// <summary>
/// Shows the name of the trackable in view.
/// </summary>
public class DebugGUI : MonoBehaviour {

	public static string msg = string.Empty;

	void OnGUI() {
		GUI.Label(new Rect(10, 10, Screen.width - 20, 40), msg);
	}
}
