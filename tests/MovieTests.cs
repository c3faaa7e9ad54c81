/*
 * Checks the collections panel, movie playback and the record of collected movies, including that
 * this record survives Engine.Reset. Playback is checked through the movie lines in Output.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The collections screen, playing and collecting movies, the movie button on a marker.
public class MovieTests : AppTest {
    [Fact]
    public void CollectionsShowsAndPlaysOnlyCollectedMoviesAndClosesAfterItsAnimation() {
        // Collecting a movie before the scene starts is what makes its image active in the panel.
        MovieManager.GetMovie("141008_01");
        StartAR();
        Run("click GUIAR_Main PushCollectionButton");
        Frames(1);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.True(Find("141008_01_image").activeSelf);
        Assert.False(Find("141008_02_image").activeSelf);

        // A movie that was never collected plays nothing when clicked.
        Run("click Collections(Clone) OnClickMovie 141008_02");
        Assert.DoesNotContain("movie:", Output);
        Run("click Collections(Clone) OnClickMovie 141008_01");
        Assert.Contains("movie: playing 141008_01.mp4", Output);

        Run("click Collections(Clone) OnClickClose");
        Assert.Contains("animator Panel: Close", Output);
        // The panel still exists 20 frames after closing and is gone after 35, so it is destroyed
        // only once the close animation has run.
        Frames(20);
        Assert.NotNull(Find("Collections(Clone)"));
        Frames(15);
        Assert.Null(Find("Collections(Clone)"));
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
    }

    [Fact]
    public void APlayedMovieIsCollectedAlsoAfterARestart() {
        Installed();
        Scenes.Start();
        Frames(1);
        NativeMethods.playFullScreen("141008_02", Find("TopSceneManager").GetComponent<TopSceneManager>());
        Frames(1);
        Assert.Contains("movie: playing 141008_02.mp4", Output);
        Assert.True(MovieManager.IsGetMovie("141008_02"));

        Engine.Reset();
        // Engine.Reset acts as a restart, so the collected flag must be kept outside the running
        // scene.
        Assert.True(MovieManager.IsGetMovie("141008_02"));
        Assert.False(MovieManager.IsGetMovie("141008_01"));
    }

    [Fact]
    public void TheMarkersMovieButtonPlaysItsTargetsMovie() {
        StartAR();
        Run("click MovieScreen OnClick");
        Assert.Contains("movie: playing 141008_03.mp4", Output);
        Assert.True(MovieManager.IsGetMovie("141008_03"));
    }
}
