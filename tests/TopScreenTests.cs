/*
 * Checks the top scene: the back key stack, its buttons, the message from the Android side and the
 * web view pages. Each test starts from an installed app with the first scene started and one
 * frame run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The back key, the top screen's buttons, the Android side's message and the web pages.
public class TopScreenTests : AppTest {
    public TopScreenTests() {
        Installed();
        Scenes.Start();
        Frames(1);
    }

    [Fact]
    public void BackKeyRunsTheLastPushedActionAndQuitsWhenNoneIsLeft() {
        string ran = "";
        BackKeyControl.Instance.AddStack(() => ran += "a");
        BackKeyControl.Instance.AddStack(() => ran += "b");
        BackKeyControl.Instance.AddStack(() => ran += "c");
        // Removing the last push drops "c", so two Escape presses run "b" then "a", newest first.
        BackKeyControl.Instance.RemoveLastPush();
        Run("key Escape");
        Run("key Escape");
        Assert.Equal("ba", ran);
        Assert.False(Engine.quit);
        // With the stack empty, Escape quits the app.
        Run("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ARStartLoadsTheNextLevelAndBackReturnsToTheTop() {
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Run("click TopSceneManager PushARStartBtn");
        // The AR scene is level 1 and the top scene level 0; Escape from AR loads the top scene
        // again.
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotNull(Find("ARSceneControl"));
        Assert.Null(Find("TopSceneManager"));
        Run("key Escape");
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(Find("TopSceneManager"));
    }

    [Fact]
    public void MapAsksTheAndroidActivity() {
        Run("click TopSceneManager PushMapBtn");
        Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.pushMapButton()", Output);
    }

    [Fact]
    public void CollectionsOpensTheLanguagesPrefabAndBackClosesIt() {
        Run("click TopSceneManager PushCollectionButton");
        Assert.NotNull(Find("Collections(Clone)"));
        Run("key Escape");
        // Escape closes the panel through its close animation, not by destroying it at once.
        Assert.Contains("animator Panel: Close", Output);
    }

    [Fact]
    public void TheAndroidSidesMessageLoadsTheARScene() {
        // The message carries an empty string, and the level loads only after the next frame.
        Find("TopUnitySendMessageReciever").SendMessage("moveToARScene", "");
        Frames(1);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void HowToOpensThePageOfTheLanguageLockedUntilItsCloseLink() {
        Language("ja_JP.UTF-8");
        Run("click TopSceneManager PushHowToButton");
        Assert.Contains("webview: 遊び方", Output);
        // While the page is open the top manager is not interactable, so the map button click is
        // ignored.
        Assert.False(Find("TopSceneManager").GetComponent<Selectable>().interactable);
        Run("click TopSceneManager PushMapBtn");
        Assert.DoesNotContain("pushMapButton", Output);

        Run("click WebViewHolder OnClickCloseLink");
        Assert.True(Find("TopSceneManager").GetComponent<Selectable>().interactable);
        // Closing the page removes the WebViewObject component and makes the buttons interactable
        // again.
        Assert.Null(Find("WebViewHolder").GetComponent<WebViewObject>());
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Fact]
    public void InfoFromTheARScreenLocksTheMarkerButtonsAndBackRestoresAutoRotation() {
        Run("click TopSceneManager PushARStartBtn");
        Frames(1);
        Run("click GUIAR_Main PushInfoButton");
        Assert.Contains("webview: Information", Output);
        // The information page forces portrait, and while it is open the marker's movie button
        // does nothing.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Run("click MovieScreen OnClick");
        Assert.DoesNotContain("movie:", Output);

        Run("key Escape");
        // Escape closes the page, stays in the AR scene and restores auto-rotation, after which
        // the movie button works again.
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.Equal(1, Application.loadedLevel);
        Run("click MovieScreen OnClick");
        Assert.Contains("movie: playing 141008_03.mp4", Output);
    }
}
