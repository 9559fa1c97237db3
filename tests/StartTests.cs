/*
 * Checks that the loaded scene, after five frames, shows the title with a zero best, plays its
 * music and hides the game.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoadingTheSceneShowsTheTitle()
    {
        Run("frames 5", "show");

        Assert.Contains("BestText (0, 100, 0), text Best: 0人", Output);
        Assert.Contains("play title_music at 0.4", Output);
        Assert.False(Active("GameScene"));
    }
}
