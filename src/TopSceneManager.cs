/*
 * Top screen controller. It locks the screen to portrait, loads the Collections prefab for the
 * device language, and handles the menu buttons. Buttons that open a screen also push a matching
 * close action onto BackKeyControl.
 */
using UnityEngine;

public class TopSceneManager : MonoBehaviour {
	
	GameObject libraryPrefab;
	
	void Awake (){
		
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortraitUpsideDown = false;
	}

	// Use this for initialization
	void Start () {
		
		// Loaded once in Start, so PushCollectionButton relies on Start having run.
		libraryPrefab = Resources.Load<GameObject>((NativeMethods.IsJapanese()? "UI/JP/" : "UI/EN/") + "Collections");
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PushARStartBtn() {
		Application.LoadLevel (Application.loadedLevel + 1);
		// Pushed after the load call. BackKeyControl survives the scene change, so back in the
		// next scene reloads scene 0.
		SingletonMonoBehaviour<BackKeyControl>.Instance.AddStack(() => { Application.LoadLevel(0); });
	}
	
	public void PushMapBtn() {
		NativeMethods.PushMapButton();
	}

	public void PushCollectionButton() {
		Instantiate (libraryPrefab);
		// The close action looks up the screen at pop time, so it finds the instance created here.
		SingletonMonoBehaviour<BackKeyControl>.Instance.AddStack(() => { FindObjectOfType<CollectionsUIScript>().CloseCollections(); });
	}

	public void PushHowToButton() {
		SingletonMonoBehaviour<WebViewHolder>.Instance.OnClickHowto(false);
	}

	public void PushInfoButton() {
		SingletonMonoBehaviour<WebViewHolder>.Instance.OnClickInfo(false);
	}
	
}
