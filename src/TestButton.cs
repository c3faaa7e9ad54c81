/*
 * Plays the full-screen movie named by targetTrackableName on click. WebViewHolder turns
 * Interactive off while a web page is shown. The other button handlers do nothing.
 */
using UnityEngine;

public class TestButton : MonoBehaviour, IButton {
	[SerializeField]
	string targetTrackableName = null;
	
	bool interactive = true;
	public bool Interactive {
		set {
			interactive = value;
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick() {
		if (interactive) {
			NativeMethods.playFullScreen(targetTrackableName, this);
		}
	}
	
	public void OnDown() {
	}
	
	public void OnUp() {
	}
	
	public void OnRepeatDown() {
	}
}
