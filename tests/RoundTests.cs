/*
 * Drives a round of the game scene through the shared command runner and checks what the hero,
 * enemies, ghosts, islands and score show. Helpers read the enemy factory's children as the pool,
 * order active enemies by height, and place enemies or ghosts by hand so a test can stage a touch
 * without waiting for the factory. A tap on TouchLayer both starts a round and turns the hero, so
 * long runs use Dribble to keep the hero moving back and forth. Scores are raised by calling
 * UpdateCrossEnemy directly, and a run is ended through the HeroDeath1 menu command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// These getters are expression-bodied, so the singleton is read afresh on each access rather
    /// than held from when the class first loads.
    /// </summary>
    static GameSceneController Game => GameSceneController.Instance;
    static HeroController Hero => HeroController.Instance;
    static EnemyFactoryController Factory => EnemyFactoryController.Instance;

    /// <summary>
    /// Enumerates the direct children of EnemyFactory, active or not, and keeps those carrying T,
    /// so enemies and ghosts that share the factory are counted apart (21 and 10 after a start).
    /// </summary>
    static List<T> Pooled<T>() =>
        At("EnemyFactory").Cast<Transform>().Select(t => t.GetComponent<T>()).Where(s => s != null).ToList();

    /// <summary>
    /// Sorted by height upward, so index 0 is the lowest active enemy and indexes 0 and 1 are the
    /// two lowest.
    /// </summary>
    static List<EnemyController> ActiveEnemies() =>
        Pooled<EnemyController>().Where(e => e.gameObject.activeSelf).OrderBy(e => e.transform.localPosition.y).ToList();

    /// <summary>
    /// Two frames let the title settle before the start button is clicked, and two more let the
    /// game scene come up; the round is still waiting for its first tap afterwards.
    /// </summary>
    void StartRound() => Run("frames 2", "click StartButton", "frames 2");

    void Play()
    {
        StartRound();
        // This first tap switches the game to State_Play and also turns the hero, so a played
        // round begins with the hero already moving.
        Run("tap TouchLayer", "frames 1");
    }

    /// <summary>Runs frames, tapping every 30 so that the hero turns before a border.</summary>
    void Dribble(int frames, Func<bool> until = null)
    {
        // The until check runs before each frame, and a null until runs every frame; a tap lands
        // just before frames 30, 60, 90 and so on, so Dribble(15) never taps and Dribble(30) taps
        // once.
        for (int i = 1; i <= frames && until?.Invoke() != true; i++)
        {
            if (i % 30 == 0) Run("tap TouchLayer");
            Run("frames 1");
        }
    }

    /// <summary>Puts an enemy where the factory would, to be set up again from there.</summary>
    static void Place(EnemyController enemy, float x, float y)
    {
        // The position is set before State_Ready, so whatever the state change sets up starts from
        // the new spot.
        enemy.transform.localPosition = new Vector3(x, y, -1);
        enemy.SetEnemyState(EnemyState.State_Ready);
    }

    /// <summary>Takes a ghost from the pool and drops it at that place, as the factory does.</summary>
    static GhostController DropGhost(float x, float y)
    {
        // Dequeuing takes the ghost out of the factory queue, so the factory cannot hand the same
        // one out while the test uses it; it is activated only after its position, stored position
        // and state are in place.
        var ghost = Factory.m_qGhostQueue.Dequeue();
        ghost.localPosition = new Vector3(x, y, -1);
        ghost.GetComponent<GhostController>().m_vGhostPosition = ghost.localPosition;
        ghost.GetComponent<GhostController>().SetGhostState(GhostState.State_Ready);
        ghost.gameObject.SetActive(true);
        return ghost.GetComponent<GhostController>();
    }

    static float X(string name) => At(name).localPosition.x;
    static float Y(string name) => At(name).localPosition.y;

    [Fact]
    public void StartShowsARoundWithPooledEnemiesSixRowsAndABlinkingLabel()
    {
        StartRound();

        Assert.True(Active("GameScene"));
        Assert.False(Active("TitleScene"));
        Assert.Equal("0人", Find<tk2dTextMesh>("NumText").text);
        Assert.Equal(400 + 88, Y("NumText"));
        Assert.Contains("play game_music at 0.4", Output);
        Assert.Equal(21, Pooled<EnemyController>().Count);
        Assert.Equal(10, Pooled<GhostController>().Count);
        // The active enemies stand on six distinct heights, 480 apart, from 720 up to 3120.
        Assert.Equal(new float[] { 720, 1200, 1680, 2160, 2640, 3120 }, ActiveEnemies().Select(e => e.transform.localPosition.y).Distinct());
        Assert.Equal(-1.5f, At("GameHelpLayer").localPosition.z);

        // Seven frames lower the start label's alpha by 0.1, compared to three decimals, which
        // shows the blink fading.
        float alpha = Find<tk2dSprite>("StartLabel").color.a;
        Run("frames 7");
        Assert.Equal(alpha - 0.1f, Find<tk2dSprite>("StartLabel").color.a, 3);
    }

    [Fact]
    public void TapsStartTheRoundAndTurnTheHeroWhileTheIslandsScroll()
    {
        StartRound();
        Run("tap TouchLayer", "frames 1");
        Assert.Equal(GameState.State_Play, Game.m_GameState);
        Assert.Equal(1.5f, At("GameHelpLayer").localPosition.z);
        Assert.Contains("sound hero_right", Output);
        Assert.Equal(180, At("Hero").localEulerAngles.y);
        float hero = X("Hero");
        // Ten frames move the hero 20 units, 2 a frame; after the second tap, five frames take it
        // back 10, leaving hero + 20 - 10 = hero + 10.
        Run("frames 10");
        Assert.Equal(hero + 20, X("Hero"));

        Run("tap TouchLayer", "frames 5");
        Assert.Contains("sound hero_left", Output);
        Assert.Equal(0, At("Hero").localEulerAngles.y);
        Assert.Equal(hero + 10, X("Hero"));
        float island1 = Y("Island1");
        Run("frames 5");
        Assert.Equal(island1 - 10, Y("Island1"));
        Assert.True(Y("Island0") < 0);

        // Pushing both islands to -810 forces a recycle within one frame: Island0 is deactivated
        // and Island1 must then sit exactly 480 above Island2.
        At("Island0").localPosition = new Vector3(0, -810, 0);
        At("Island1").localPosition = new Vector3(0, -810, 0);
        Run("frames 1");
        Assert.False(Active("Island0"));
        Assert.Equal(480, Y("Island1") - Y("Island2"));
    }

    [Fact]
    public void EnemiesChaseAndOneThatPassesCountsThenBringsANewRow()
    {
        Play();
        var enemy = ActiveEnemies()[0];
        // The enemy is placed left of the hero and far below the rows; within 30 frames it
        // follows, moving right and down.
        Place(enemy, -250, 100);
        Run("frames 30");
        Assert.Equal(EnemyState.State_Follow, enemy.m_EnemyState);
        Assert.True(enemy.transform.localPosition.x > -250);
        Assert.True(enemy.transform.localPosition.y < 100);

        Dribble(200, () => Game.m_iCrossEnemyCount > 0);
        Assert.Equal("1人", Find<tk2dTextMesh>("NumText").text);
        Assert.True(enemy.transform.localPosition.y < Hero.transform.localPosition.y);

        Run("click PauseButton", "frames 2", "click ResumeButton");
        // The previous last enemy is kept so that the test can prove recycling placed a new row
        // more than 200 above it.
        var last = Factory.m_tLastEnemyTransform;
        Dribble(200, () => !enemy.gameObject.activeSelf);
        Assert.Contains(enemy.transform, Factory.m_qEnemyFactoryQueue);
        Assert.Equal("1人", Find<tk2dTextMesh>("NumText").text);
        Assert.True(Factory.m_tLastEnemyTransform.localPosition.y > last.localPosition.y + 200);
    }

    [Fact]
    public void EnemiesThatTouchSteerApart()
    {
        Play();
        var enemies = ActiveEnemies();
        // Two enemies 90 apart at one height touch; both switch to State_Getaway, and 30 frames
        // later they stand at least 80 apart.
        Place(enemies[0], -45, 150);
        Place(enemies[1], 45, 150);

        Run("frames 15");
        Assert.Equal(EnemyState.State_Getaway, enemies[0].m_EnemyState);
        Assert.Equal(EnemyState.State_Getaway, enemies[1].m_EnemyState);
        Run("frames 15");
        Assert.True(enemies[1].transform.localPosition.x - enemies[0].transform.localPosition.x >= 80);

        // Two passed enemies no longer move sideways: touching, they fall on to be recycled.
        Place(enemies[2], -200, -500);
        Place(enemies[3], -130, -500);
        Run("frames 4");
        Assert.Equal(EnemyState.State_Over, enemies[3].m_EnemyState);
        // Copying the position guarantees the overlap, however far each enemy fell during the
        // first four frames.
        enemies[3].transform.localPosition = enemies[2].transform.localPosition;
        Run("frames 30");
        Assert.False(enemies[2].gameObject.activeSelf);
    }

    [Fact]
    public void GhostMakesTheHeroInvincibleAndTheAfterimageKnocksEnemiesAway()
    {
        Play();
        var ghost = DropGhost(X("Hero"), -240);
        Run("frames 2");
        Assert.Equal(HeroState.State_Invincible, Hero.m_HeroState);
        Assert.Contains("sound ghost_label", Output);
        Assert.Equal(0, ghost.GetComponent<tk2dSprite>().color.a);
        Assert.Equal(1, Find<tk2dSprite>("HeroGhost").color.a);
        Assert.True(Active("GhostLabel"));

        // These are baselines for five invincible frames: the hero moves 20 (4 a frame, twice the
        // normal 2), the lowest enemy falls 45 (9 a frame) and Island1 falls 30 (6 a frame).
        float hero = X("Hero"), enemy = ActiveEnemies()[0].transform.localPosition.y, island = Y("Island1");
        Run("frames 5");
        Assert.Equal(hero + 20, X("Hero"));
        Assert.Equal(enemy - 45, ActiveEnemies()[0].transform.localPosition.y);
        Assert.Equal(island - 30, Y("Island1"));
        Assert.NotEqual(1, At("HeroGhost").localScale.x);
        Assert.InRange(X("GhostLabel"), 31, 629);

        var knocked = ActiveEnemies()[0];
        // An enemy put on the hero's column at -100 is knocked within 15 frames: its sprite turns
        // transparent and its knock object becomes active.
        Place(knocked, X("Hero"), -100);
        Dribble(15);
        Assert.Contains("sound enemy_knock", Output);
        Assert.Equal(0, knocked.GetComponent<tk2dSprite>().color.a);
        Assert.True(knocked.m_tKnockTranslateEnemyTransform.gameObject.activeSelf);
        // After 30 more frames the label is hidden and parked back at x 600.
        Dribble(30);
        Assert.False(Active("GhostLabel"));
        Assert.Equal(600, X("GhostLabel"));

        // Invincibility runs out within 300 frames; the hero returns to State_Dribble, the knocked
        // enemy is back in the factory queue, and the HeroGhost afterimage has faded to alpha 0
        // thirty frames later.
        Dribble(300, () => Hero.m_HeroState != HeroState.State_Invincible);
        Assert.Equal(HeroState.State_Dribble, Hero.m_HeroState);
        Assert.Contains(knocked.transform, Factory.m_qEnemyFactoryQueue);
        Run("frames 30");
        Assert.Equal(0, Find<tk2dSprite>("HeroGhost").color.a);
    }

    [Fact]
    public void BallTouchingAnEnemyEndsTheRun()
    {
        Play();
        Place(ActiveEnemies()[0], X("Hero"), -150);
        Run("frames 20");

        Assert.Equal(GameState.State_Over, Game.m_GameState);
        Assert.Equal("Death1", Find<tk2dSpriteAnimator>("Hero").clipName);
        Assert.Contains("sound hero_failure", Output);
        Assert.Contains("play game_over_music at 0.4", Output);
    }

    [Fact]
    public void HeroTouchingABorderFallsAndShrinks()
    {
        Play();
        // With no taps after the first one, the hero reaches a border within 150 frames; this
        // ending plays Death2 and the fall sound, and never the failure sound.
        Run("frames 150");
        Assert.Contains("sound hero_fall", Output);
        Assert.DoesNotContain("sound hero_failure", Output);
        Assert.Equal(GameState.State_Over, Game.m_GameState);
        Assert.Equal("Death2", Find<tk2dSpriteAnimator>("Hero").clipName);

        Run("frames 60");
        // Sixty frames later the hero has shrunk to scale 0.2 or less and dropped to y -620 or
        // lower.
        Assert.True(At("Hero").localScale.x <= 0.2f);
        Assert.True(Y("Hero") <= -300 - 320);
    }

    [Fact]
    public void GameOverShowsAndSavesTheTopThreeAndANewRecordOnlyWhenTheBestIsBeaten()
    {
        // The scores are saved before the scene is reloaded, so the controller reads 10, 7 and 3
        // from the start.
        PlayerPrefs.SetInt("HighScore", 10);
        PlayerPrefs.SetInt("SecondScore", 7);
        PlayerPrefs.SetInt("ThirdScore", 3);
        Scene.Load();
        Play();
        for (int i = 0; i < 8; i++) Game.UpdateCrossEnemy();
        Run("menu Hero HeroDeath1", "frames 2");
        Assert.True(Active("EndingLayer"));
        Assert.Null(Find<tk2dTextMesh>("CurrentText").text);

        Run("frames 60");
        // The score 8 goes in between 10 and 7, and the old third place, 3, drops out; the
        // ending's texts put a space before the suffix, unlike NumText.
        Assert.Equal(new[] { "8 人", "10 人", "8 人", "7 人" }, new[] { "CurrentText", "Top1Text", "Top2Text", "Top3Text" }.Select(n => Find<tk2dTextMesh>(n).text));
        Assert.Equal(new[] { 10, 8, 7 }, new[] { "HighScore", "SecondScore", "ThirdScore" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.False(Active("NewRecord"));
        Run("frames 61");
        Assert.Equal(0, Y("EndingLayer"), 2);

        Run("click RestartButton", "frames 20", "tap TouchLayer");
        // The second run's 11 beats the saved 10, so NewRecord and its particles show and 11
        // becomes the high score.
        for (int i = 0; i < 11; i++) Game.UpdateCrossEnemy();
        Run("menu Hero HeroDeath1", "frames 65");
        Assert.True(Active("NewRecord"));
        Assert.True(Find<ParticleSystem>("NewRecordParticle").isPlaying);
        Assert.Equal(11, PlayerPrefs.GetInt("HighScore"));
    }

    [Fact]
    public void RestartBeginsANewRoundWithThePooledEnemies()
    {
        Play();
        Run("menu Hero HeroDeath1", "frames 130", "click RestartButton", "frames 20");

        Assert.Contains("analytics event event_fail_count 0", Output);
        Assert.Equal(GameState.State_Idle, Game.m_GameState);
        Assert.False(Active("EndingLayer"));
        Assert.Equal(21, Pooled<EnemyController>().Count);
        Assert.Equal(720, ActiveEnemies()[0].transform.localPosition.y);
        // Each of the 21 pooled enemies is either active or back in the queue, so none is lost
        // across the restart.
        Assert.Equal(21, ActiveEnemies().Count + Factory.m_qEnemyFactoryQueue.Count);
    }

    [Fact]
    public void EndingReturnsToTheTitleByButtonOrBackKey()
    {
        Play();
        // Three crossings beat the empty best, so the title shows 3 and its music is the last
        // thing printed.
        for (int i = 0; i < 3; i++) Game.UpdateCrossEnemy();
        Run("menu Hero HeroDeath1", "frames 130", "click ReturnTitleButton");
        Assert.True(Active("TitleScene"));
        Assert.Equal("Best: 3人", Find<tk2dTextMesh>("BestText").text);
        Assert.EndsWith("play title_music at 0.4", Output.Trim());

        // On the ending, the back key returns to the title as the button does, and it does not
        // request a quit as it does on the title.
        Run("click StartButton", "frames 20", "tap TouchLayer", "menu Hero HeroDeath1", "frames 70", "key Escape", "frames 1");
        Assert.True(Active("TitleScene"));
        Assert.False(Host.quitRequested);
    }

    [Fact]
    public void PauseStopsTheRoundUntilResumedAndItsTitleButtonLeadsToANewRound()
    {
        Play();
        var ghost = DropGhost(-250, 400);
        Run("frames 10", "click PauseButton", "frames 2");
        Assert.True(Active("PauseLayer"));
        var moving = new[] { At("Hero"), At("Island1"), ghost.transform, ActiveEnemies()[0].transform }.ToList();
        // Positions are compared as strings, so any change in the printed coordinates counts as
        // movement; after resuming, each of the four objects must have moved within five frames.
        var before = moving.Select(t => t.localPosition.ToString()).ToList();
        Run("frames 30");
        Assert.Equal(before, moving.Select(t => t.localPosition.ToString()));

        Run("click ResumeButton", "frames 5");
        Assert.False(Active("PauseLayer"));
        Assert.All(moving.Zip(before), p => Assert.NotEqual(p.Second, p.First.localPosition.ToString()));

        // With the hero invincible, the back key pauses rather than quits, and the paused hero
        // neither moves nor loses invincibility over ten frames.
        Run("menu Hero HeroInvincible", "key Escape", "frames 1");
        Assert.Equal(GameState.State_Pause, Game.m_GameState);
        float hero = X("Hero");
        Run("frames 10");
        Assert.Equal(hero, X("Hero"));
        Assert.Equal(HeroState.State_Invincible, Hero.m_HeroState);
        Assert.False(Host.quitRequested);

        Run("click TitleButton");
        Assert.True(Active("TitleScene"));
        Run("click StartButton", "frames 20");
        Assert.Equal(GameState.State_Idle, Game.m_GameState);
        Assert.False(Active("PauseLayer"));
    }

    [Fact]
    public void EditorMenuItemsDoWhatTheirMethodsDo()
    {
        StartRound();
        Run("menu GameScene GameStart");
        Assert.Equal(GameState.State_Play, Game.m_GameState);
        Run("menu GameScene GamePause");
        Assert.Equal(GameState.State_Pause, Game.m_GameState);
        Assert.True(Active("PauseLayer"));

        Run("menu GameScene GameStart", "menu Hero HeroInvincible");
        Assert.Equal(HeroState.State_Invincible, Hero.m_HeroState);
        Run("menu Hero HeroDeath2", "frames 1");
        Assert.Equal("Death2", Find<tk2dSpriteAnimator>("Hero").clipName);
        Assert.Equal(GameState.State_Over, Game.m_GameState);

        // GameRestart leaves the game in State_Ready, not State_Idle; a frame later, HeroDeath1
        // still switches the hero to Death1.
        Run("menu GameScene GameRestart");
        Assert.Equal(GameState.State_Ready, Game.m_GameState);
        Run("frames 1", "menu Hero HeroDeath1", "frames 1");
        Assert.Equal("Death1", Find<tk2dSpriteAnimator>("Hero").clipName);
    }
}
