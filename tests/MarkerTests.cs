/*
 * Drives the app through its test harness and checks how the AR screen's buttons and the marker
 * handlers change objects, renderers and output. Each test starts with the Japanese language set
 * and the AR scene started. It then sends found, lost, tap and click commands through Run, and
 * advances frames with Frames where an effect lands on a later frame. Assertions look objects up
 * by name, so a renamed scene object or prefab fails these tests.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The AR screen's buttons and the marker handlers, as the AR scene joins them.
public class MarkerTests : AppTest {
    public MarkerTests() {
        // The language is set before the AR scene starts; the clone names the tests look for carry
        // a Ja_ prefix.
        Language("ja_JP.UTF-8");
        StartAR();
    }

    /// <summary>
    /// Reads the Renderer's enabled flag rather than activeSelf, because several handlers hide
    /// content by switching renderers while the object stays active.
    /// </summary>
    static bool Shown(string name) { return Find(name).GetComponent<Renderer>().enabled; }

    [Fact]
    public void CameraSavesAPngToTheGalleryWithTheCanvasesHiddenWhileCapturing() {
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Find("GUIAR_Main").GetComponent<GUIAR_Main>().PushCameraButton();
        // The canvas is off straight after the press and back on one frame later, so the capture
        // runs with the UI hidden and restores it on the next frame.
        Assert.False(Find("UICanvas").GetComponent<Canvas>().enabled);
        Frames(1);
        Assert.True(Find("UICanvas").GetComponent<Canvas>().enabled);
        Assert.Contains("sound: shutter", Output);
        // GetFullPath normalizes the "../" step so the path compares equal to the one printed in
        // the scan output.
        string dcim = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "../storage/DCIM"));
        // Single throws on zero or several matches, so this also checks that one press writes
        // exactly one picture.
        string png = Directory.GetFiles(dcim, "melnerex_*.png").Single();
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
        // The saved file must be handed to the media scanner with the current activity, which is
        // what makes it appear in the gallery.
        Assert.Contains("android.media.MediaScannerConnection.scanFile(com.unity3d.player.UnityPlayer.currentActivity, [" + png + "]", Output);
    }

    [Fact]
    public void HideAndShowSwitchTheRenderersOfAnActiveObjectOnly() {
        var gui = Find("GUIAR_Main").GetComponent<GUIAR_Main>();
        gui.ShowGameObj(Find("default_target"));
        Assert.True(Shown("Cube"));
        gui.HideGameObj(Find("default_target"));
        Assert.False(Shown("Cube"));
        // CustomAirtag starts inactive, and ShowGameObj leaves its renderer off, so showing acts
        // only on an object that is already active.
        gui.ShowGameObj(Find("CustomAirtag"));
        Assert.False(Shown("CustomAirtag"));
    }

    [Fact]
    public void PrefabMarkerMakesTheGyroObjectAndChildAndTheSameMarkerReplacesOnlyTheChild() {
        Run("found prefab_both");
        Frames(1);
        GameObject gyro = Find("Ja_Guide01(Clone)");
        // The gyro object is parented to the scene controller, not to the marker, so it outlives
        // the marker's tracking.
        Assert.Equal("ARSceneControl", gyro.transform.parent.gameObject.name);
        Assert.Equal(10, gyro.layer);
        // The card clone is a child of the marker object itself, which is why losing the marker
        // can remove it alone.
        Assert.Equal("prefab_both", Find("Ja_Card01(Clone)").transform.parent.gameObject.name);
        Assert.True(Find("CloseButton").activeSelf);
        Assert.False(Find("GPSCamera").GetComponent<Camera>().enabled);

        Run("lost prefab_both");
        Assert.Null(Find("Ja_Card01(Clone)"));
        Run("found prefab_both");
        Frames(1);
        // Assert.Same proves the second find reuses the existing gyro instance, while the card is
        // replaced, leaving exactly one card clone.
        Assert.Same(gyro, Find("Ja_Guide01(Clone)"));
        Assert.Single(Engine.Objects(), g => g.name == "Ja_Card01(Clone)");

        Run("click ARSceneControl OnClickCloseARItem");
        Assert.Null(Find("Ja_Guide01(Clone)"));
        Assert.False(Find("CloseButton").activeSelf);
        Run("click ARSceneControl OnClickLogBtn pressed");
        Assert.Contains("pressed", Output);
    }

    [Fact]
    public void LosingAChildMarkerAlsoClearsTheGyroObject() {
        Run("found prefab_gyro");
        Frames(1);
        Run("found prefab_child");
        Frames(1);
        // Finding a child marker after a gyro marker removes the earlier marker's guide object.
        Assert.Null(Find("Ja_Guide02(Clone)"));
        Assert.NotNull(Find("Ja_Card03(Clone)"));
        Run("found prefab_gyro");
        Frames(1);
        Run("lost prefab_child");
        // Losing the child clears both the card and the gyro guide, and hides the close button as
        // nothing is left to close.
        Assert.Null(Find("Ja_Card03(Clone)"));
        Assert.Null(Find("Ja_Guide02(Clone)"));
        Assert.False(Find("CloseButton").activeSelf);
    }

    [Fact]
    public void PlainMarkerShowsItsContentAndName() {
        Run("found default_target");
        Assert.True(Shown("Cube"));
        // Both the renderer and the collider come on, so the content can be seen and also hit by
        // taps.
        Assert.True(Find("Cube").GetComponent<Collider>().enabled);
        Assert.Contains("default_target", Engine.Labels());
        Run("lost default_target");
        Assert.False(Shown("Cube"));
        // Losing the marker empties the debug message, not just hides the content.
        Assert.Equal("", DebugGUI.msg);
    }

    [Fact]
    public void AirtagMarkerSwitchesBetweenTheModelAndTheAirtagsAndRemembersTheView() {
        Assert.False(Shown("TownModel"));
        Run("found airtag_target");
        Assert.True(Shown("TownModel"));
        Assert.Equal(Quaternion.Euler(new Vector3(0, 0, 135)), Find("TownModel").transform.localRotation);

        // This tap lands on the airtag button: it makes the airtag clone, hides the model and
        // switches the around-view button image.
        Run("tap 470 41");
        Assert.NotNull(Find("Airtag_Ja(Clone)"));
        Assert.False(Shown("TownModel"));
        Assert.Equal("around_view_on", SkinImage("ArroundView"));

        // A tap here does not remove the airtags, while the tap at 100 300 does.
        Run("tap 320 568");
        Assert.NotNull(Find("Airtag_Ja(Clone)"));
        Run("tap 100 300");
        Assert.Null(Find("Airtag_Ja(Clone)"));

        Run("lost airtag_target");
        // Finding the marker again brings back the airtag view, not the model, so the handler
        // keeps the chosen view across a lost and found.
        Run("found airtag_target");
        Assert.NotNull(Find("Airtag_Ja(Clone)"));
        Assert.False(Shown("TownModel"));

        Run("tap 170 41");
        Assert.Null(Find("Airtag_Ja(Clone)"));
        Assert.True(Shown("TownModel"));
        Assert.Equal("castle_on", SkinImage("CastleTownView"));
        Run("tap 100 300");
        Assert.False(Shown("TownModel"));
    }

    static string SkinImage(string style) {
        var handler = Find("airtag_target").GetComponent<MelnerexAirtagSwitchTrackableEventHandler>();
        // The skin is a private field read by reflection; renaming it makes GetField return null
        // and this line throw.
        var skin = (GUISkin)typeof(MelnerexAirtagSwitchTrackableEventHandler).GetField("skin", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(handler);
        return skin.GetStyle(style).normal.background.name;
    }

    [Fact]
    public void AirtagButtonsAreScaledFromTheLandscapeLayout() {
        // Setting the screen to 2272 by 1280 checks that the button hit areas follow Screen.width
        // and Screen.height rather than fixed pixels.
        Screen.width = 2272;
        Screen.height = 1280;
        Run("found airtag_target");
        Run("tap 1672 48");
        Assert.NotNull(Find("Airtag_Ja(Clone)"));
    }

    [Fact]
    public void CustomAirtagMarkerSwitchesWithSetActiveWhileFound() {
        Assert.True(Find("CustomModel").activeSelf);
        Assert.False(Find("CustomAirtag").activeSelf);
        Run("found airtag_custom_target");
        Assert.True(Shown("CustomModel"));
        // On this marker the view switch uses SetActive on the model and the airtag objects, not
        // their renderers.
        Run("tap 170 41");
        Assert.True(Find("CustomAirtag").activeSelf);
        Assert.False(Find("CustomModel").activeSelf);
        Run("tap 470 41");
        Assert.True(Find("CustomModel").activeSelf);

        Run("lost airtag_custom_target");
        Assert.False(Shown("CustomModel"));
        // After the marker is lost, the same tap no longer switches anything.
        Run("tap 170 41");
        Assert.False(Find("CustomAirtag").activeSelf);
    }

    [Fact]
    public void MovieMarkerHidesOnATapThatMissesItsContent() {
        Run("found 141008_03");
        Assert.True(Shown("MovieScreen"));
        // Neither of these two taps hides the screen; only the tap at 100 300 misses the content
        // and hides it.
        Run("tap 320 568");
        Run("tap 100 40");
        Assert.True(Shown("MovieScreen"));
        Run("tap 100 300");
        Assert.False(Shown("MovieScreen"));
        Run("found 141008_03");
        Assert.True(Shown("MovieScreen"));
    }
}
