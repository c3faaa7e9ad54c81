using UnityEngine;
using System;
using System.Collections;

public class CaptureScreen {

	// Reads the screen once the frame is drawn and hands it over as PNG.
	public static IEnumerator getScreenShot(Action<byte[]> callback) {
		yield return new WaitForEndOfFrame();

		Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		callback(tex.EncodeToPNG());
	}
}
