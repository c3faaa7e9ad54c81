using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app anew on a device of its own, with the download server stand-in as proxy.
public abstract class AppTest : IDisposable {
    protected static readonly Uri Server;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    [ModuleInitializer]
    internal static void Device() {
        Environment.SetEnvironmentVariable("STUB_DEVICE", Path.Combine(Path.GetTempPath(), "stub-device-tests-" + Environment.ProcessId));
    }

    static AppTest() {
        Server = DownloadServer.Start();
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Environment.GetEnvironmentVariable("STUB_DEVICE"), true);
    }

    protected AppTest() {
        HttpClient.DefaultProxy = new WebProxy(Server);
        Engine.Reset();
        string data = Application.persistentDataPath;
        Directory.Delete(data, true);
        Directory.CreateDirectory(data);
        Language("en_US.UTF-8");
        Console.SetOut(output);
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Output { get { return output.ToString(); } }
    protected static void Language(string lang) { Environment.SetEnvironmentVariable("LANG", lang); }
    protected static GameObject Find(string name) { return Engine.Objects().FirstOrDefault(g => g.name == name); }
    protected static void Run(string command) { Program.Run(command); }

    protected static void Frames(int count) {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    // Runs frames until done (downloads take real time), for at most 10 s.
    protected static void Until(Func<bool> done) {
        for (int i = 0; i < 2000 && !done(); i++) {
            Engine.Frame();
            Thread.Sleep(5);
        }
    }

    // The downloads of a first launch, in place: the app starts with the loader hidden.
    protected static void Installed() {
        string downloads = Path.Combine(AppContext.BaseDirectory, "downloads/AndroidProject/Unity/Melnerex/");
        File.Copy(downloads + "MelnerexAsset.unity3d", Path.Combine(Application.persistentDataPath, "MelnerexAsset.unity3d"));
        ZipUtil.Unzip(downloads + "MelnerexMovies", AssetBundleLoader.MOVIE_DIR);
    }

    protected static void StartAR() {
        Installed();
        Scenes.Start();
        Run("click TopSceneManager PushARStartBtn");
        Frames(1);
    }
}
