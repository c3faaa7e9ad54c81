using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Singleton that shows local help pages in a web view over the UI. Opening a page disables every
/// Selectable and TestButton and forces portrait. It also pushes a back action that undoes all of
/// this and destroys the web view component. Both pages close through BackKeyControl, whether from
/// the back key or from the callback given to Init.
/// </summary>
public class WebViewHolder : SingletonMonoBehaviour<WebViewHolder> {

	List<Selectable> sels = new List<Selectable>();
	List<TestButton> btns = new List<TestButton>();

	WebViewObject wvObj = null;
	/// <summary>
	/// Creates the component on first access. The close action clears wvObj, so every page opens in
	/// a new component.
	/// </summary>
	public WebViewObject webview {
		get {
			if (wvObj == null) {
				wvObj = gameObject.AddComponent<WebViewObject>();
			} 
			return wvObj;
		}
	}

	public void ShowPrevent(bool isShow) {
	}

	public void OnClickHowto(bool isAutoRotate) {
				
		SetUIInselectable();

		// Picks the page by device language, for example "ja_info.html" for Japanese, from the
		// app's bundled html folder.
		string file = (NativeMethods.IsJapanese()? "ja_" : "en_") + "info.html";
		string localPath = "file:///android_asset/html/" + file;
		webview.Init (null, localPath, () => { SingletonMonoBehaviour<BackKeyControl>.Instance.InvokePop(); });
		webview.SetVisibility (true);
		
		SetDeviceOrientation(false);

		SingletonMonoBehaviour<BackKeyControl>.Instance.AddStack(() => {
		
			SetUISelectable();
			// Restores the orientation mode the caller asked for; the top screen passes false,
			// which keeps portrait.
			SetDeviceOrientation(isAutoRotate);
			Destroy(webview);
			wvObj = null;
		});
	}

	public void OnClickInfo(bool isAutoRotate) {

		SetUIInselectable();

		string file = (NativeMethods.IsJapanese()? "ja_" : "en_") + "disclaimer.html";
		string localPath = "file:///android_asset/html/" + file;
		webview.Init (null, localPath, () => { SingletonMonoBehaviour<BackKeyControl>.Instance.InvokePop(); });
		webview.SetVisibility (true);
		
		SetDeviceOrientation(false);

		SingletonMonoBehaviour<BackKeyControl>.Instance.AddStack(() => {

			SetUISelectable();
			SetDeviceOrientation(isAutoRotate);
			Destroy(webview);
			wvObj = null;
		});
	}

	/// <summary>
	/// Records each control it disables so that SetUISelectable re-enables only those. Calling it
	/// twice before a restore adds duplicates, which are simply re-enabled twice.
	/// </summary>
	public void SetUIInselectable() {
		Selectable[] selArray = FindObjectsOfType<Selectable>();

		foreach (Selectable sel in selArray) {
			sel.interactable = false;
			sels.Add (sel);
		}

		TestButton[] btnsArray = FindObjectsOfType<TestButton>();

		foreach (TestButton b in btnsArray) {
			b.Interactive = false;
			btns.Add (b);
		}	
	}
	
	public void SetUISelectable() {
		foreach (Selectable s in sels) {
			s.interactable = true;
		}
		sels.Clear();

		foreach (TestButton t in btns) {
			t.Interactive = true;
		}
		btns.Clear();
	}

	/// <summary>
	/// True allows all four orientations; false locks to upright portrait.
	/// </summary>
	void SetDeviceOrientation(bool isAutoRotate) {
		if (isAutoRotate) {
			Screen.orientation = ScreenOrientation.AutoRotation;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = true;
		} else {
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortraitUpsideDown = false;
		}
	}
}
