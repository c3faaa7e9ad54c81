using UnityEngine;

public class SaveImage {

	// Has Android's media scanner add the file to the gallery.
	public static void PngToGallery(string path) {
		using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (AndroidJavaClass scanner = new AndroidJavaClass("android.media.MediaScannerConnection")) {
			AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			scanner.CallStatic("scanFile", activity, new string[] { path }, new string[] { "image/png" }, null);
		}
	}
}
