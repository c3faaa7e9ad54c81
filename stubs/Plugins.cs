// Stand-ins for the web view plug-in (WebViewObject) and the zip plug-in (ZipUtil). The web view shows
// nothing: it prints the title of the page it opens from the app's Android assets; ZipUtil unpacks
// through System.IO.Compression.
using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewObject : MonoBehaviour {
    const string ASSET_URL = "file:///android_asset/";
    string page;
    Action onClose;

    public void Init(Action<string> callback, string url, Action onClose) {
        page = url.StartsWith(ASSET_URL) ? Path.Combine(AppContext.BaseDirectory, "Plugins/Android/assets", url.Substring(ASSET_URL.Length)) : url;
        this.onClose = onClose;
    }

    public void SetVisibility(bool visible) {
        if (!visible) return;
        if (!File.Exists(page)) {
            Debug.LogError("webview: page not found " + page);
            return;
        }
        Console.WriteLine("webview: " + Regex.Match(File.ReadAllText(page), "<title>(.*?)</title>").Groups[1].Value);
    }

    // The host's call: the user follows the page's close link.
    public void OnClickCloseLink() { onClose(); }
}

public static class ZipUtil {
    public static void Unzip(string zipFilePath, string location) {
        ZipFile.ExtractToDirectory(zipFilePath, location, true);
    }
}
