// The scene that Unity would load from its scene file (shared/SCENE.md), built in code: the
// objects, names, tags, components and wired public fields that src/'s scripts read, no more.
using System.Reflection;
using UnityEngine;

public static class Scene
{
    /// <summary>Resets what Unity's domain reload resets and the stand-in's world, then builds
    /// the scene for a screen of that size and activates it as Unity does on load.</summary>
    public static void Load(int width = 640, int height = 1136)
    {
        // Clears every static field of AppController's assembly that is neither const nor
        // readonly, so static state from an earlier load does not carry into this one.
        foreach (var type in typeof(AppController).Assembly.GetTypes())
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
        // Host.Reset runs after that sweep and empties the world, clock, random seed and cached
        // PlayerPrefs before any object is built.
        Host.Reset();
        // Set before any script wakes, since nothing in the tree is active until the camera and
        // title are activated below.
        Screen.width = width;
        Screen.height = height;
        Application.loadedLevelName = "Main";

        // Root makes each of these inactive, so scripts added below get no Awake or OnEnable while
        // their fields are still being wired.
        var camera = Root("tk2dCamera");
        var title = Root("TitleScene");
        var game = Root("GameScene");
        BuildTitle(title);
        BuildGame(game);

        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // One override with the default scale mode, FitWidth, the first enum value; Program's show
        // command reads index 0.
        camera.AddComponent<tk2dCamera>().resolutionOverride = new[] { new tk2dCameraResolutionOverride() };
        camera.AddComponent<CameraController>();
        var app = camera.AddComponent<AppController>();
        app.m_tTitleScene = title.transform;
        app.m_tGameScene = game.transform;
        camera.AddComponent<UmengController>();

        // Activating the camera wakes its scripts in the order they were added, each getting Awake
        // then OnEnable.
        camera.SetActive(true);
        // The title tree wakes next; GameScene stays inactive until a script turns it on.
        title.SetActive(true);
    }

    static void BuildTitle(GameObject title)
    {
        var script = title.AddComponent<TitleSceneController>();
        script.m_TitleBackMusic = new AudioClip("title_music");
        script.m_GameMusic = new AudioClip("game_music");

        var layer = Child("TitleLayer", title);
        script.m_tTitleLayerTransform = layer.transform;
        // Button puts each one at z -0.1, in front of the layer; positions are relative to
        // TitleLayer, which sits at the title's origin.
        script.m_StartButton = Button("StartButton", layer, 0, -100);
        script.m_RankButton = Button("RankButton", layer, -150, -250);
        script.m_SoundButton = Button("SoundButton", layer, 150, -250);
        script.m_ShareButton = Button("ShareButton", layer, -150, -400);
        script.m_HelpButton = Button("HelpButton", layer, 150, -400);
        script.m_FeedbackButton = Button("FeedbackButton", layer, 250, -420);
        script.m_FeedbackButton.gameObject.AddComponent<AdaptPositionController>().m_direction = AdaptDirection.Adapt_Down;
        var speaker = Child("Speaker", layer, 150, -250, -0.1f);
        speaker.AddComponent<tk2dSlicedSprite>().spriteName = "title_icon_speaker_on";
        script.m_tSoundTransform = speaker.transform;
        script.m_BestText = Child("BestText", layer, 0, 100).AddComponent<tk2dTextMesh>();

        // At z -1 with a full-screen box; the box lets Host.Tap reach it, since a tap needs a
        // Collider.
        var help = Child("TitleHelpLayer", title, 0, 0, -1);
        Box(help, 640, 1136);
        help.AddComponent<TitleHelpController>();
        script.m_tHelpLayerTransform = help.transform;
    }

    static void BuildGame(GameObject game)
    {
        var script = game.AddComponent<GameSceneController>();
        script.m_GameOverMusic = new AudioClip("game_over_music");

        var islands = Child("IslandLayer", game, 0, 0, 1);
        var layer = islands.AddComponent<IslandLayerController>();
        layer.m_fIslandVSpeed = 2;
        var background = Child("Background", islands, 0, 0, 1);
        // Its renderer bounds are one 640 by 1136 screen; each island gets this Background as
        // m_tIslandBg.
        background.AddComponent<Renderer>().bounds.size = new Vector3(640, 1136, 0);
        // Islands at y 0, 480 and 960 are each 480 high, so they stack edge to edge: island0 spans
        // -240 to 240, island1 240 to 720.
        var island0 = Island("Island0", islands, 0, IslandType.Type_Hide, background);
        var island1 = Island("Island1", islands, 480, IslandType.Type_Loop, background);
        var island2 = Island("Island2", islands, 960, IslandType.Type_Loop, background);
        // The two Type_Loop islands point at each other; island0 is given no partner.
        island1.m_tOtherIslandLoop = island2.transform;
        island2.m_tOtherIslandLoop = island1.transform;
        layer.m_tIsland0Transform = island0.transform;
        layer.m_tIsland1Transform = island1.transform;
        layer.m_tIsland2Transform = island2.transform;
        script.m_tIslandLayerTransform = islands.transform;

        // The hero starts at (0, -300) at z -1; its Hero tag and 60 by 80 box are what tag lookups
        // and trigger checks see.
        var hero = Child("Hero", game, 0, -300, -1);
        hero.tag = "Hero";
        Box(hero, 60, 80);
        hero.AddComponent<tk2dSprite>().spriteName = "main_player_1";
        hero.AddComponent<tk2dSpriteAnimator>();
        var heroScript = hero.AddComponent<HeroController>();
        heroScript.m_fHMoveSpeed = 2;
        heroScript.m_GhostLabelSound = new AudioClip("ghost_label");
        heroScript.m_HeroLeftSound = new AudioClip("hero_left");
        heroScript.m_HeroRightSound = new AudioClip("hero_right");
        heroScript.m_HeroFallSound = new AudioClip("hero_fall");
        heroScript.m_HeroFailureSound = new AudioClip("hero_failure");
        script.m_tHeroTransform = hero.transform;

        // At local (0, 50) the dribble sits at world (0, -250); the y gap 50 times 2 is 100, under
        // 80 + 30 = 110, so hero and dribble overlap and get OnTriggerEnter on the first frame.
        var dribble = Child("HeroDribble", hero, 0, 50);
        dribble.tag = "HeroDribble";
        Box(dribble, 30, 30);
        dribble.AddComponent<HeroDribbleController>().m_tHeroTransform = hero.transform;

        // The 160 by 160 ghost box at the hero's place also overlaps both the hero and dribble
        // boxes.
        var heroGhost = Child("HeroGhost", hero, 0, 0, 0.1f);
        heroGhost.tag = "HeroGhost";
        Box(heroGhost, 160, 160);
        heroGhost.AddComponent<tk2dSprite>().spriteName = "main_player_1";
        heroGhost.AddComponent<HeroGhostController>().m_fGhostTime = 5;
        heroScript.m_tHeroGhostTransform = heroGhost.transform;

        var ghostLabel = Child("GhostLabel", game, 630, 100, -1);
        ghostLabel.AddComponent<tk2dSprite>();
        heroScript.m_tGhostLabel = ghostLabel.transform;

        // The prefabs are inactive roots outside GameScene, so they stay asleep and
        // GameObject.Find skips them, though FindAny still finds them.
        var factory = Child("EnemyFactory", game).AddComponent<EnemyFactoryController>();
        factory.m_tEnemyPrefab = EnemyPrefab().transform;
        factory.m_tGhostTransform = GhostPrefab().transform;

        // Each border is 40 wide at x ±340, so its inner edge lies at 340 - 20 = 320, the edge of
        // the 640-wide screen.
        foreach (var (name, x) in new[] { ("BorderLeft", -340), ("BorderRight", 340) })
        {
            var border = Child(name, game, x, 0);
            Box(border, 40, 1136);
            border.AddComponent<BorderController>();
        }

        var num = Child("NumText", game, 0, 400, -1);
        num.AddComponent<AdaptPositionController>().m_direction = AdaptDirection.Adapt_UP;
        script.m_sNumTextMeshScript = num.AddComponent<tk2dTextMesh>();
        script.m_sPauseUIItemButton = Button("PauseButton", game, 260, 420);
        script.m_sPauseUIItemButton.gameObject.AddComponent<AdaptPositionController>().m_direction = AdaptDirection.Adapt_UP;

        // Deactivated before its script is added, so PauseLayerController gets no Awake until the
        // layer is first shown.
        var pause = Child("PauseLayer", game, 0, 0, -2);
        pause.SetActive(false);
        var pauseScript = pause.AddComponent<PauseLayerController>();
        pauseScript.m_sResumeButton = Button("ResumeButton", pause, 0, 50);
        pauseScript.m_sTitleButton = Button("TitleButton", pause, 0, -50);
        script.m_tPauseLayerTransform = pause.transform;

        var ending = Child("EndingLayer", game, 0, 0, -3);
        ending.SetActive(false);
        var endingScript = ending.AddComponent<EndingLayerController>();
        endingScript.m_sReturnTitleButton = Button("ReturnTitleButton", ending, -150, -300);
        endingScript.m_sRestartGameButton = Button("RestartButton", ending, 150, -300);
        endingScript.m_tCurrentTextMesh = Child("CurrentText", ending, 0, 200).AddComponent<tk2dTextMesh>();
        endingScript.m_tTop1TextMesh = Child("Top1Text", ending, 0, 50).AddComponent<tk2dTextMesh>();
        endingScript.m_tTop2TextMesh = Child("Top2Text", ending, 0, -20).AddComponent<tk2dTextMesh>();
        endingScript.m_tTop3TextMesh = Child("Top3Text", ending, 0, -90).AddComponent<tk2dTextMesh>();
        var record = Child("NewRecord", ending, 200, 200);
        record.AddComponent<tk2dSprite>();
        endingScript.m_tNewRecordSpriteTransform = record.transform;
        var particle = Child("NewRecordParticle", ending, 200, 200);
        particle.AddComponent<ParticleSystem>();
        endingScript.m_tNewRecordParticleTransform = particle.transform;
        script.m_tEndingTransform = ending.transform;

        // Unlike the pause and ending layers, this one is left active, so it wakes along with
        // GameScene; it has no box.
        var help = Child("GameHelpLayer", game);
        var label = Child("StartLabel", help, 0, -100);
        label.AddComponent<tk2dSprite>();
        help.AddComponent<HelpLayerController>().m_tStartLabel = label.transform;
        script.m_tHelpLayerTransform = help.transform;

        // A full-screen box at z -0.5 lets "tap TouchLayer" send OnMouseDown to its controller.
        var touch = Child("TouchLayer", game, 0, 0, -0.5f);
        Box(touch, 640, 1136);
        touch.AddComponent<TouchLayerController>();
    }

    /// <summary>Built inactive outside the tree, as a prefab that the factory instantiates.</summary>
    static GameObject EnemyPrefab()
    {
        // Instantiate copies the inactive flag of this root, so each clone stays asleep until a
        // script activates it.
        var enemy = Root("Enemy");
        enemy.tag = "Enemy";
        Box(enemy, 60, 80);
        enemy.AddComponent<tk2dSprite>().spriteName = "main_enemy_1";
        enemy.AddComponent<tk2dSpriteAnimator>();
        var script = enemy.AddComponent<EnemyController>();
        script.m_fVerMoveSpeedY = 3;
        script.m_fHorMoveSpeedX = 1.5f;
        script.m_KnockSound = new AudioClip("enemy_knock");

        // Elam hangs 30 below the enemy's centre with its own 40 by 30 box and tag, so it triggers
        // apart from the enemy body.
        var elam = Child("Elam", enemy, 0, -30);
        elam.tag = "EnemyElam";
        Box(elam, 40, 30);
        elam.AddComponent<EnemyElamController>().m_tEnemyTransform = enemy.transform;

        var ghost = Child("EnemyGhost", enemy);
        Box(ghost, 60, 80);
        ghost.AddComponent<EnemyGhostController>().m_tEnemyTransform = enemy.transform;

        // Knock starts inactive; the enemy's two knock transforms point at it and its Debris
        // child, one to move and one to rotate.
        var knock = Child("Knock", enemy);
        knock.SetActive(false);
        var debris = Child("Debris", knock);
        debris.AddComponent<tk2dSprite>().spriteName = "main_enemy_1";
        script.m_tKnockTranslateEnemyTransform = knock.transform;
        script.m_tKnockRotateEnemyTransform = debris.transform;
        return enemy;
    }

    static GameObject GhostPrefab()
    {
        var ghost = Root("Ghost");
        Box(ghost, 60, 60);
        ghost.AddComponent<tk2dSprite>();
        ghost.AddComponent<tk2dSpriteAnimator>();
        ghost.AddComponent<GhostController>();
        return ghost;
    }

    static IslandVMove Island(string name, GameObject parent, float y, IslandType type, GameObject background)
    {
        var island = Child(name, parent, 0, y);
        island.AddComponent<Renderer>().bounds.size = new Vector3(640, 480, 0);
        var move = island.AddComponent<IslandVMove>();
        move.m_IslandType = type;
        move.m_tIslandBg = background.transform;
        return move;
    }

    static GameObject Root(string name)
    {
        var root = new GameObject(name);
        // Roots start inactive so that no script on them wakes while Load is still wiring fields.
        root.SetActive(false);
        return root;
    }

    static GameObject Child(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }

    /// <summary>
    /// Buttons get no Collider, so tap on a button does nothing; click raises the item's OnClick
    /// instead.
    /// </summary>
    static tk2dUIItem Button(string name, GameObject parent, float x, float y) =>
        Child(name, parent, x, y, -0.1f).AddComponent<tk2dUIItem>();

    /// <summary>
    /// Only x and y of the size count: overlap compares centre gaps with half the summed widths and
    /// heights.
    /// </summary>
    static void Box(GameObject target, float width, float height) =>
        target.AddComponent<Collider>().size = new Vector3(width, height, 0);
}
