using UnityEngine;
using System.Collections;

/// <summary>
/// Calls into the device: its language, the Android activity and the full-screen movie player.
/// </summary>
public class NativeMethods {

	public static bool IsJapanese() {
		return Application.systemLanguage == SystemLanguage.Japanese;
	}

	public static void PushMapButton() {
		using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("pushMapButton");
		}
	}

	// Plays the downloaded movie of that name and records it as collected.
	public static void playFullScreen(string moviename, MonoBehaviour behaviour) {
		behaviour.StartCoroutine(PlayMovie(moviename));
	}

	static IEnumerator PlayMovie(string moviename) {
		Handheld.PlayFullScreenMovie(AssetBundleLoader.MOVIE_DIR + "/" + moviename + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return new WaitForEndOfFrame();
		MovieManager.GetMovie(moviename);
	}
}
