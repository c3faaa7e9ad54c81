/*
 * Makes sure an asset bundle and a movie folder are on the device before the app goes on. The
 * Start coroutine runs two stages in order. First it downloads and saves the bundle file if it is
 * missing. Then it downloads and unzips the movie archive if the movie folder is missing. The two
 * stages share one progress bar, half each. Any failure goes to ShowDLErrorMessage, which removes
 * partial results so that the next launch starts again. Other code loads the saved bundle later
 * through the static LoadGameObjectFromAssetBundle.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using UnityEngine.UI;

public class AssetBundleLoader : MonoBehaviour {

	const string ASSET_BASE_URL = "https://downloads.example/AndroidProject/Unity/Melnerex/";
	const string FILE_NAME = "MelnerexAsset.unity3d";

	/// <summary>
	/// Local copy of the bundle; whether this file exists decides if the first stage runs.
	/// </summary>
	static string FILE_PATH = Application.persistentDataPath + "/" + FILE_NAME;

	const string MOVIE_ZIP = "MelnerexMovies";
	const string ZIP_TAIL = ".zip";

	static string ZIP_PATH = Application.temporaryCachePath + "/" + MOVIE_ZIP + ZIP_TAIL;

	/// <summary>
	/// Unzip target; whether this directory exists decides if the movie stage runs.
	/// </summary>
	public static string MOVIE_DIR = Application.persistentDataPath + "/" + MOVIE_ZIP;

	static string EXTRACT_PATH = Application.persistentDataPath;

	[SerializeField]
	Image progress = null;
	
	[SerializeField]
	Text percent = null;
	
	[SerializeField]
	GameObject errorObj = null;
	
	[SerializeField]
	Text errorMsg = null;

	[Multiline]
	[SerializeField]
	string errorJP;
	[Multiline]
	[SerializeField]
	string errorEN;

	// Use this for initialization
	IEnumerator Start () {
				
		if (!File.Exists(FILE_PATH)) {
			Debug.Log("Start DL");
			// Fileがないときのみ Webからダウンロードして 直Load
			// 初回起動時 ネットがはいってない場合はダウンロードエラーメッセージを表示して終了
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.Log("Network Fail");
				ShowDLErrorMessage();
				yield break;
			}

			WWW www = new WWW (ASSET_BASE_URL + FILE_NAME);

			while (!www.isDone) {
				// The bundle stage fills the first half of the bar: a progress of 0.6 gives a fill
				// of 0.3 and the text "30%".
				progress.fillAmount = www.progress / 2f;
				percent.text = (int)(www.progress * 50f) + "%";
				yield return null;
			}

			if (www.error != null) {
				ShowDLErrorMessage();
				yield break;
			} else {
				File.WriteAllBytes(FILE_PATH, www.bytes);
				Debug.Log("Finish DL");
				// Unloads the bundle that came with the download so its memory is freed before the
				// saved file is loaded again.
				www.assetBundle.Unload (false);
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				
				// Loads the saved file through the bundle cache with version 0, then unloads it
				// again, so that later LoadFromCacheOrDownload calls on the same path use this
				// entry.
				www = WWW.LoadFromCacheOrDownload("file://"+ FILE_PATH, 0);
				yield return www;
				
				www.assetBundle.Unload (false);
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}

		} else {
			Debug.Log(FILE_PATH + " exists");
		}

		if (!Directory.Exists(MOVIE_DIR)) {
			// 解凍先が空だったらダウンロード

			if (Application.internetReachability == NetworkReachability.NotReachable) {
				ShowDLErrorMessage();
				yield break;
			}

			Debug.Log("Start DL Movie");
			WWW www = new WWW (ASSET_BASE_URL + MOVIE_ZIP);

			while (!www.isDone) {
				// The movie stage fills the second half: a progress of 0.6 gives a fill of 0.8 and
				// "80%".
				progress.fillAmount = (www.progress / 2f) + 0.5f;
				percent.text = (int)(50f + (www.progress * 50f)) + "%";
				yield return null;
			}
			
			if (www.error != null) {
				ShowDLErrorMessage();
				yield break;
			}

			File.WriteAllBytes(ZIP_PATH, www.bytes);

			ZipUtil.Unzip(ZIP_PATH, MOVIE_DIR);
			
		} else {

			Debug.Log(MOVIE_DIR + " exists");
		}

		// Reached only when both stages found or produced their data, so the loader UI hides
		// itself.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Static coroutine that loads the saved bundle and passes it to callback. On error it only
	/// logs, and callback is never invoked.
	/// </summary>
	public static IEnumerator LoadGameObjectFromAssetBundle(Action<AssetBundle> callback) {
				
		Debug.Log("Start DL");
		WWW www = WWW.LoadFromCacheOrDownload("file://"+ FILE_PATH, 0);
		yield return www;
		Debug.Log("Finish DL");

		if (www.error != null) {
			
			Debug.Log("Error:" + www.error);
		} else {

			AssetBundle asset = www.assetBundle;
			callback(asset);
		}
	}

	public void OnClickExit() {
		Application.Quit();
	}
	
	/// <summary>
	/// Deletes the bundle file and the movie folder so that Start's existence checks download both
	/// again on the next launch. Then it shows the error panel in the device language.
	/// </summary>
	void ShowDLErrorMessage() {

		//		ファイルのダウンロードに失敗した場合
		//		・ダウンロードしたファイルを削除
		//・一旦アプリを終了
		//・ネットワーク状態を確認して再起動してください
		
		if (File.Exists(FILE_PATH)) {
			File.Delete(FILE_PATH);
		}
		if (Directory.Exists(MOVIE_DIR)) {
			Directory.Delete(MOVIE_DIR, true);
		}
		
		if (NativeMethods.IsJapanese()) {
			errorMsg.text = errorJP;
		} else {
			errorMsg.text = errorEN;
		}
		errorObj.SetActive(true);
	}
}
