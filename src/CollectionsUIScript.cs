/*
 * Portrait-only collection screen that hides the images of movies not yet obtained. Closing goes
 * through BackKeyControl so that the stacked close action runs. That action plays the close
 * animation, then restores the saved orientation and destroys the screen.
 */
using UnityEngine;

public class CollectionsUIScript : MonoBehaviour {

	ScreenOrientation defaultOrientation;

	[SerializeField]
	Buttons[] btns = null;

	// Use this for initialization
	void Start () {
		defaultOrientation = Screen.orientation;
		Screen.orientation = ScreenOrientation.Portrait;

		foreach (Buttons b in btns) {
			b.SetButtons();
		}
	}

	public void OnClickClose() {
		// Pops the back stack instead of closing directly, which keeps the stack in step with what
		// is on screen.
		SingletonMonoBehaviour<BackKeyControl>.Instance.InvokePop();
	}

	public void CloseCollections() {
		GetComponentInChildren<Animator>().SetTrigger("Close");
		// Waits 0.5 s so the "Close" animation can play before the object is destroyed.
		Invoke("Close", 0.5f);
	}
	
	void Close() {
		Screen.orientation = defaultOrientation;
		Destroy (this.gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	public void OnClickMovie(string moviename) {
		if (MovieManager.IsGetMovie(moviename)) {
			NativeMethods.playFullScreen (moviename, this);
		}
	}

	[System.Serializable]
	public class Buttons {

		public string moviename;
		public GameObject images;

		public void SetButtons() {
			if (!MovieManager.IsGetMovie(moviename)) {
				images.SetActive(false);
			}
		}
	}
}
