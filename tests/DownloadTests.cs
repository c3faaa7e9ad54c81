using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The first launch download, as the top scene's AssetBundleLoader runs it.
public class DownloadTests : AppTest {
    static string Bundle { get { return Path.Combine(Application.persistentDataPath, "MelnerexAsset.unity3d"); } }

    [Fact]
    public void FirstLaunchDownloadsTheBundleAndMoviesThenTheARSceneLoadsFromIt() {
        Scenes.Start();
        Until(() => !Find("AssetBundleLoader").activeSelf);

        Assert.Contains("Ja_Guide02", File.ReadAllText(Bundle));
        Assert.True(File.Exists(Path.Combine(AssetBundleLoader.MOVIE_DIR, "141008_03.mp4")));
        Assert.InRange(Find("Progress").GetComponent<Image>().fillAmount, 0.5f, 1f);
        Assert.Matches("^([5-9][0-9]|100)%$", Find("Percent").GetComponent<Text>().text);

        Run("click TopSceneManager PushARStartBtn");
        Frames(1);
        Run("found prefab_gyro");
        Frames(1);
        Assert.Equal("ARSceneControl", Find("En_Guide02(Clone)").transform.parent.gameObject.name);
    }

    [Fact]
    public void WithBothInPlaceTheLoaderHidesAtOnce() {
        Installed();
        Scenes.Start();
        Frames(1);
        Assert.False(Find("AssetBundleLoader").activeSelf);
        Assert.DoesNotContain("Start DL", Output);
    }

    [Fact]
    public void OfflineShowsTheErrorInTheDevicesLanguage() {
        Language("ja_JP.UTF-8");
        Application.internetReachability = NetworkReachability.NotReachable;
        Scenes.Start();
        Frames(2);
        Assert.True(Find("Error").activeSelf);
        Assert.StartsWith("ダウンロードに失敗しました。", Find("ErrorMsg").GetComponent<Text>().text);
        Assert.False(File.Exists(Bundle));
    }

    [Fact]
    public void AFailedMovieDownloadDeletesTheBundleAndShowsTheErrorThenExitQuits() {
        string root = Directory.CreateTempSubdirectory().FullName;
        string served = Path.Combine(root, "AndroidProject/Unity/Melnerex");
        Directory.CreateDirectory(served);
        File.WriteAllText(Path.Combine(served, "MelnerexAsset.unity3d"), "En_Card01\n");
        HttpClient.DefaultProxy = new WebProxy(DownloadServer.Start(root));

        Scenes.Start();
        Until(() => Find("Error").activeSelf);
        Assert.False(File.Exists(Bundle));
        Assert.False(Directory.Exists(AssetBundleLoader.MOVIE_DIR));
        Assert.StartsWith("The download failed.", Find("ErrorMsg").GetComponent<Text>().text);

        Run("click AssetBundleLoader OnClickExit");
        Assert.True(Engine.quit);
    }
}
