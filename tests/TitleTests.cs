/*
 * Checks the title screen's launch, buttons and back key from a freshly loaded scene, reading the
 * printed output for sounds, music, analytics and phone calls. Saved values are set through
 * PlayerPrefs before a second Scene.Load so that the launch reads them, and the camera test
 * reloads the scene at each given screen size.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
    [Fact]
    public void LaunchShowsTheSavedBestPlaysTheTitleMusicAndMovesMarkedObjects()
    {
        // Setting the score before reloading makes this launch read 12.
        PlayerPrefs.SetInt("HighScore", 12);
        Scene.Load();
        Run("frames 2");

        Assert.Equal("Best: 12人", Find<tk2dTextMesh>("BestText").text);
        Assert.Contains("play title_music at 0.4", Output);
        Assert.Contains("analytics start YOUR_UMENG_APP_KEY androidmarket", Output);
        Assert.Equal(-420 - 88, At("FeedbackButton").localPosition.y);
    }

    /// <summary>
    /// Each row reloads the scene at one screen size and names the side that the first resolution
    /// override must fit: 640x1136 and 1024x768 fit the width, while 640x960 and 960x640 fit the
    /// height.
    /// </summary>
    [Theory]
    [InlineData(640, 1136, tk2dCameraResolutionOverride.AutoScaleMode.FitWidth)]
    [InlineData(640, 960, tk2dCameraResolutionOverride.AutoScaleMode.FitHeight)]
    [InlineData(960, 640, tk2dCameraResolutionOverride.AutoScaleMode.FitHeight)]
    [InlineData(1024, 768, tk2dCameraResolutionOverride.AutoScaleMode.FitWidth)]
    public void CameraFitsTheSideThatTheAspectAsksFor(int width, int height, tk2dCameraResolutionOverride.AutoScaleMode mode)
    {
        Scene.Load(width, height);

        Assert.Equal(mode, Find<tk2dCamera>("tk2dCamera").resolutionOverride[0].autoScaleMode);
    }

    [Fact]
    public void SoundButtonTurnsMusicAndEffectsOffAndOnAndTheSettingOutlastsARestart()
    {
        Run("frames 2", "click SoundButton");

        Assert.Equal(0, Find<AudioSource>("BackgroundMusicController").volume);
        Assert.Equal(0, Find<AudioSource>("AudioController").volume);
        Assert.Equal("title_icon_speaker_off", Find<tk2dSlicedSprite>("Speaker").spriteName);

        Run("click SoundButton");
        Assert.Equal(0.4f, Find<AudioSource>("BackgroundMusicController").volume);
        Assert.Equal(0.5f, Find<AudioSource>("AudioController").volume);
        Assert.Equal("title_icon_speaker_on", Find<tk2dSlicedSprite>("Speaker").spriteName);

        // A third click turns the sound off again, and after a reload both volumes stay at 0.
        Run("click SoundButton");
        Scene.Load();
        Run("frames 2");
        Assert.Equal(0, Find<AudioSource>("BackgroundMusicController").volume);
        // Carriage returns are dropped so that the newline match works with any line ending; the
        // newline also stops "at 0" from matching "at 0.4".
        Assert.Contains("play title_music at 0\n", Output.Replace("\r", ""));
    }

    [Fact]
    public void HelpButtonShowsTheHelpAndATapReturnsToTheTitle()
    {
        Run("frames 2", "click HelpButton");
        Assert.True(Active("TitleHelpLayer"));
        Assert.False(Active("TitleLayer"));

        Run("tap TitleHelpLayer");
        Assert.False(Active("TitleHelpLayer"));
        Assert.True(Active("TitleLayer"));
    }

    [Fact]
    public void ShareButtonWritesTheImageAndHandsItToThePhone()
    {
        Run("frames 2", "click ShareButton", "frames 2");

        var image = Path.Combine(data, "shareImage.png");
        // The written image must match the bundled shareImage.png byte for byte, and its path in
        // the data folder is passed to ShareContent.
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "shareImage.png")), File.ReadAllBytes(image));
        Assert.Contains("currentActivity.ShareContent(#全民足球#", Output);
        Assert.Contains(", " + image + ")", Output);
    }

    [Fact]
    public void FeedbackCallsThePhoneAndRankOnlyClicks()
    {
        Run("frames 2", "click FeedbackButton");
        Assert.Contains("sound button_click at 0.5", Output);
        Assert.Contains("currentActivity.ShowFeedback()", Output);

        // Output printed before the rank click is cut off, so only what that click printed is
        // compared, and it must be the click sound alone.
        int before = Output.Length;
        Run("click RankButton", "frames 1");
        Assert.Equal("sound button_click at 0.5", Output.Substring(before).Trim());
    }

    [Fact]
    public void BackKeyOnTheTitleQuits()
    {
        Run("frames 2", "key Escape", "frames 1");

        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void FirstLaunchSavesDefaultsAndReviewTurnsOnOnce()
    {
        Run("frames 2");
        // The first launch writes exactly these three defaults, in this order, to the preferences
        // file in the data folder.
        Assert.Equal(new[] { "Game_BGMusicState=1", "Game_SoundEffectState=1", "Game_ReviewState=0" }, File.ReadAllLines(Path.Combine(data, "PlayerPrefs.txt")));

        // Starting from the default 0 written above, two calls leave review On, both in memory and
        // in the saved preferences.
        PlayerPrefsController.Instance.ChangeReviewState();
        PlayerPrefsController.Instance.ChangeReviewState();
        Assert.Equal(ReviewState.On, PlayerPrefsController.Instance.reviewState);
        Assert.Equal((int)ReviewState.On, PlayerPrefs.GetInt("Game_ReviewState"));
    }

    [Fact]
    public void RunWithSceneHidesTheRunningSceneAndShowsTheGivenOne()
    {
        Run("frames 2");
        var app = AppController.Instance;

        // RunWithScene swaps which scene is active in either direction: from the title to the
        // game, and back.
        app.RunWithScene(app.m_tGameScene);
        Assert.False(Active("TitleScene"));
        Assert.True(Active("GameScene"));

        app.RunWithScene(app.m_tTitleScene);
        Assert.True(Active("TitleScene"));
        Assert.False(Active("GameScene"));
    }
}
