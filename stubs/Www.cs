// Stand-in for the Unity engine's WWW and AssetBundle. http and https go through HttpClient (so the
// proxy setting reaches it, and the download server stand-in's certificate is trusted), file:// is
// read from disk. The engine's bundle format is not rebuilt: a bundle's bytes are the names of the
// GameObjects it holds, one a line.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

public class WWW {
    volatile bool done;
    public bool isDone { get { return done; } }
    public float progress { get; private set; }
    public string error { get; private set; }
    public byte[] bytes { get; private set; }
    AssetBundle bundle;
    public AssetBundle assetBundle { get { return error != null ? null : bundle ??= new AssetBundle(bytes); } }

    public WWW(string url) {
        if (url.StartsWith("file://")) {
            string path = url.Substring("file://".Length);
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
            Finish();
        } else {
            Task.Run(() => Fetch(url));
        }
    }

    public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

    async Task Fetch(string url) {
        try {
            using var client = new HttpClient(new HttpClientHandler {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) =>
                    errors == SslPolicyErrors.None || certificate.Thumbprint == DownloadServer.Certificate.Thumbprint
            });
            using HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            long size = response.Content.Headers.ContentLength ?? 0;
            using Stream stream = await response.Content.ReadAsStreamAsync();
            var received = new MemoryStream();
            var buffer = new byte[16384];
            int n;
            while ((n = await stream.ReadAsync(buffer)) > 0) {
                received.Write(buffer, 0, n);
                if (size > 0) progress = (float)received.Length / size;
            }
            bytes = received.ToArray();
        } catch (Exception e) {
            error = e.Message;
        }
        Finish();
    }

    void Finish() {
        progress = 1;
        done = true;
    }
}

public class AssetBundle : Object {
    readonly string[] names;
    internal AssetBundle(byte[] bytes) {
        names = Encoding.UTF8.GetString(bytes).Split('\n').Select(n => n.Trim()).ToArray();
    }
    // The asset is the GameObject of that name, kept out of the scene as a prefab is, or null.
    public AssetBundleRequest LoadAsync(string name, Type type) {
        return new AssetBundleRequest { asset = names.Contains(name) ? Engine.Prefab(new GameObject(name)) : null };
    }
    public void Unload(bool unloadAllLoadedObjects) { }
}

public class AssetBundleRequest {
    public bool isDone { get { return true; } }
    public Object asset { get; internal set; }
}
}
