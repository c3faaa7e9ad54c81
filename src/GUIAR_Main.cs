/*
 * Handles the buttons of a Unity AR screen: it allows rotation into all four orientations on wake
 * and loads a language-specific collections prefab at start. Most buttons forward straight to
 * other helpers. The camera button hides every canvas and captures a screenshot through a
 * coroutine. Its callback then plays a sound, re-enables the canvases and writes the PNG to the
 * Android DCIM folder before registering it with the gallery.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

public class GUIAR_Main : MonoBehaviour
{
    [SerializeField]
    private Canvas uiCanvas;
    private byte[] image;


    private GameObject libraryPrefab;

    void Awake()
    {
        // AutoRotation only rotates into orientations whose autorotate flag is true, so all four
        // are enabled.
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortraitUpsideDown = true;
    }
	
    void Start()
    {
        QCARRuntimeUtilities.ResetSleepMode();

        // The path becomes "UI/JP/Collections" or "UI/EN/Collections"; PushCollectionButton
        // instantiates this prefab, so Start must run first.
        libraryPrefab = Resources.Load<GameObject>((NativeMethods.IsJapanese() ? "UI/JP/" : "UI/EN/") + "Collections");
    }
    /// <summary>
    /// 地図ボタンが押された時の処理
    /// </summary>
    public void PushMapButton()
    {
        NativeMethods.PushMapButton();        
    }

    public void PushCameraButton()
    {
        // Canvases are disabled so the capture shows only the scene, and they are re-enabled only
        // inside the capture callback.
        Canvas[] canvases = FindObjectsOfType<Canvas>();
        for (int i = 0; i < canvases.Length; i++) {
            canvases[i].enabled = false;
        }
        
        StartCoroutine(CaptureScreen.getScreenShot(image => {
            
            //音を再生
            AudioSource audioSource = GetComponent<AudioSource>();
            audioSource.PlayOneShot(audioSource.clip);
            Canvas[] canvases1 = FindObjectsOfType<Canvas>();
            for (int i = 0; i < canvases1.Length; i++) {
                canvases1[i].enabled = true;
            }
            //ファイルの保存
            StartCoroutine(SaveFile(image, "melnerex_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png"));
        }));
    }

    /// <summary>
    /// Asks Android's Environment class, through JNI, for the public DCIM directory, so this runs
    /// only on Android.
    /// </summary>
    private string GetPath()
    {
        var env = new AndroidJavaClass("android.os.Environment");
        string dirtype = env.GetStatic<string>("DIRECTORY_DCIM");
        AndroidJavaObject file = env.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory", dirtype);
        return file.Call<string>("getPath");
    }

    //ファイルの保存
    IEnumerator SaveFile(byte[] image, String fileName)
    {
        UnityEngine.Debug.Log("Image size = " + image.Length);

        //保存場所の指定
        var path = GetPath();
        path += "/" + fileName;
       
        //画像ファイルの削除
        if (File.Exists(path))
        {
            UnityEngine.Debug.Log("FileDelete");
            File.Delete(path);
        }
        UnityEngine.Debug.Log("Path:" + path);

        File.WriteAllBytes(path, image);
        //ギャラリーへ登録
        SaveImage.PngToGallery(path);
        // All file work runs before this single yield, so the coroutine ends after one frame.
        yield return null;

        
    }
    public void PushCollectionButton()
    {
        
        Instantiate(libraryPrefab);

        // 戻るキーでコレクションを閉じる
        BackKeyControl.Instance.AddStack(() => {
            FindObjectOfType<CollectionsUIScript>().CloseCollections();
        });

    }

    public void PushHowToButton()
    {
        WebViewHolder.Instance.OnClickHowto(true);
    }

    public void PushInfoButton()
    {
        WebViewHolder.Instance.OnClickInfo(true);
    }

    public void HideGameObj(GameObject obj)
    {
        SharedFunc.HideGameObj(obj);
    }

    public void ShowGameObj(GameObject obj)
    {
        SharedFunc.ShowGameObj(obj);
    }
}
