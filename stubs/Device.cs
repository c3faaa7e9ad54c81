// Stand-in for the Android device as the engine reaches it: the screen read into a Texture2D (blank, as
// nothing is rendered), the full-screen movie player, and the Java classes behind AndroidJavaClass. What
// the device would do is printed; the device itself is not rebuilt.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine {

public enum TextureFormat { RGB24, ARGB32 }
public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

public class Texture2D : Object {
    public int width, height;
    Color[] pixels;
    public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
        this.width = width;
        this.height = height;
        pixels = new Color[width * height];
    }
    // The stand-in screen is blank: black.
    public void ReadPixels(Rect source, int destX, int destY) {
        for (int y = 0; y < source.height; y++)
            for (int x = 0; x < source.width; x++) pixels[(destY + y) * width + destX + x] = Color.black;
    }
    public void Apply() { }
    public byte[] EncodeToPNG() {
        var png = BigGustave.PngBuilder.Create(width, height, false);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++) {
                Color c = pixels[y * width + x];
                png.SetPixel((byte)(c.r * 255), (byte)(c.g * 255), (byte)(c.b * 255), x, height - 1 - y);
            }
        return png.Save();
    }
}

public static class Handheld {
    public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
        if (!File.Exists(path)) {
            Debug.LogError("movie not found: " + path);
            return false;
        }
        Console.WriteLine("movie: playing " + Path.GetFileName(path));
        return true;
    }
}

// Answers what the project asks of Java (the DCIM folder under the stand-in storage root) and prints
// every other call as an "android:" line.
public class AndroidJavaObject : IDisposable {
    readonly string className;
    readonly object[] args;
    public AndroidJavaObject(string className, params object[] args) {
        this.className = className;
        this.args = args;
    }
    public T Call<T>(string methodName, params object[] args) {
        return methodName == "getPath" ? (T)this.args[0] : Other<T>(methodName, args);
    }
    public void Call(string methodName, params object[] args) { Other<object>(methodName, args); }
    public void Dispose() { }
    public override string ToString() { return className; }

    protected T Other<T>(string member, object[] args) {
        Console.WriteLine("android: " + className + "." + member + (args == null ? "" : "(" + string.Join(", ", args.Select(Show)) + ")"));
        return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member) : default(T);
    }
    static string Show(object a) { return a is Array list ? "[" + string.Join(", ", list.Cast<object>()) + "]" : a?.ToString() ?? "null"; }
}

public class AndroidJavaClass : AndroidJavaObject {
    public AndroidJavaClass(string className) : base(className) { }
    public T GetStatic<T>(string fieldName) {
        return fieldName == "DIRECTORY_DCIM" ? (T)(object)"DCIM" : Other<T>(fieldName, null);
    }
    public T CallStatic<T>(string methodName, params object[] args) {
        return methodName == "getExternalStoragePublicDirectory"
            ? (T)(object)new AndroidJavaObject("java.io.File", Application.Folder(Path.Combine("storage", (string)args[0])))
            : Other<T>(methodName, args);
    }
    public void CallStatic(string methodName, params object[] args) { Other<object>(methodName, args); }
}
}
