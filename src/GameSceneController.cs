/*
 * Runs the top-level game flow as a state field checked every frame. Start sets Ready, and the
 * next Update runs InitGame to reset the crossing counter, island, hero, enemies, pause, ending
 * and help layers, then leaves the game Idle. A screen tap moves Idle to Play, and the pause
 * button or the Android back key moves Play to Pause. GameOver switches to Over, and GameRestart
 * returns to Ready so the next frame reinitializes everything. Other controllers read m_GameState
 * through Instance to pick their own per-frame behaviour.
 */
using UnityEngine;


public class GameSceneController : MonoBehaviour
{
    #region member

    //单例
    public static GameSceneController instance;

    public static GameSceneController Instance
    {
        get
        {
            // The first time it is needed, the instance is found by looking up the object named
            // GameScene and taking its component.
            if (instance == null)
            {
                //通过类名私有成员变量获取GameSceneController gameObj对象
                instance = GameObject.Find("GameScene").GetComponent<GameSceneController>();
            }
            return instance;
        }
    }

    //游戏当前的状态
    public GameState m_GameState;

	//IslandLayer Transform对象
	public Transform m_tIslandLayerTransform;
	//IslandLayer的脚本对象
	private IslandLayerController m_sIslandLayerScript;

    //角色Transform
	public Transform m_tHeroTransform;
	//角色脚本对象
	private HeroController m_sHeroScript;

    //Pause按钮
    public tk2dUIItem m_sPauseUIItemButton;

	//暂停层Transform
	public Transform m_tPauseLayerTransform;
	//暂停层的脚本对象
	private PauseLayerController m_sPauseLayerScript;

	//越境敌人数
	public int m_iCrossEnemyCount;
	//越境敌人数显示
	public tk2dTextMesh m_sNumTextMeshScript;

	//Ending
	public Transform m_tEndingTransform;
	//EndingLayerController脚本
	private EndingLayerController m_sEndingLayerScript;

	//帮助Layer Transform对象
	public Transform m_tHelpLayerTransform;

	//游戏结束音乐
	public AudioClip m_GameOverMusic;


	#endregion

	#region unity event

	void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so disabling and re-enabling never attaches
        // GamePause twice.
        m_sPauseUIItemButton.OnClick += GamePause;
    }

    void OnDisable()
    {
        m_sPauseUIItemButton.OnClick -= GamePause;
    }
    // Use this for initialization
    void Start()
	{
	    m_sIslandLayerScript = m_tIslandLayerTransform.GetComponent<IslandLayerController>();
		m_sHeroScript = m_tHeroTransform.GetComponent<HeroController>();
		m_sPauseLayerScript = m_tPauseLayerTransform.GetComponent<PauseLayerController>();
		m_sEndingLayerScript = m_tEndingTransform.GetComponent<EndingLayerController>();
		// This only marks Ready; the real reset happens on the next Update through
		// HandleGameState.
		SetGameState(GameState.State_Ready);
	}

	/// <summary>
	/// 设置游戏状态
	/// </summary>
	public void SetGameState(GameState state)
	{
		m_GameState = state;
	}

	/// <summary>
	/// 更新敌人数量
	/// </summary>
	public void UpdateCrossEnemy()
	{
		m_iCrossEnemyCount++;
		// Each call adds one, so after three crossings the label reads 3人.
		m_sNumTextMeshScript.text = "" + m_iCrossEnemyCount + "人";
	}

	/// <summary>
	/// 初始化游戏
	/// </summary>
	public void InitGame()
	{
	    //初始数据
		m_iCrossEnemyCount = 0;
		m_sNumTextMeshScript.text = "" + m_iCrossEnemyCount + "人";

        //初始化小岛
        m_sIslandLayerScript.SetIslandLayerState(IslandLayerState.State_Ready);

        //初始化角色状态
        m_sHeroScript.SetHeroState(HeroState.State_Ready);

        //初始化怪物
        EnemyFactoryController.Instance.InitEnemys();

		m_sPauseLayerScript.HidePauseLayer();
		m_sEndingLayerScript.InitEndingLayer();
		// InitGame puts the help layer at z -1.5 and TapScreen moves it to z 1.5 when play starts,
		// so it switches between these two depths.
		m_tHelpLayerTransform.localPosition = new Vector3(0, 0, -1.5f);
		// Idle waits for the first tap in TapScreen. Leaving Ready also stops HandleGameState from
		// calling InitGame again on the next frame.
		SetGameState(GameState.State_Idle);
	}

	/// <summary>
	/// 处理准备状态
	/// </summary>
	void HandleGameReady()
	{
        InitGame();
		
	}

	/// <summary>
	/// 处理游戏状态信息
	/// </summary>
	void HandleGameState()
	{
		// Only Ready has work here; the other states are driven by callbacks and by other
		// controllers reading m_GameState.
		switch (m_GameState)
		{
			case GameState.State_Ready:
				HandleGameReady();
				break;
            case GameState.State_Idle:
                break;
            case GameState.State_Play:
                break;
            case GameState.State_Pause:
                break;
            case GameState.State_Over:
                break;
            default:
				break;
		}
	}

    /// <summary>
    /// 游戏继续
    /// </summary>
    [ContextMenu("GameStart")]
    public void GameResume()
    {
        //设置游戏状态
        SetGameState(GameState.State_Play);

    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    [ContextMenu("GamePause")]
    void GamePause()
    {
        // Pause is accepted only during play, so the button and the back key do nothing while
        // Ready, Idle, Over or already paused.
        if (m_GameState == GameState.State_Play)
        {
            m_sPauseLayerScript.ShowPauseLayer();
            SetGameState(GameState.State_Pause);
        }
    }

	/// <summary>
	/// 游戏重新开始
	/// </summary>
	[ContextMenu("GameRestart")]
	public void GameRestart()
	{
		//设置游戏状态
		SetGameState(GameState.State_Ready);

	}

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
		// The ending layer animates in a coroutine hosted on this component, while the state
		// changes at once.
		StartCoroutine(m_sEndingLayerScript.ShowEndingLayer());
        BackgroundMusicController.Instance.Play(m_GameOverMusic);
        SetGameState(GameState.State_Over);
    }

	public void TapScreen()
	{
		if (m_GameState == GameState.State_Idle)
		{
			m_tHelpLayerTransform.localPosition = new Vector3(0, 0, 1.5f);
			SetGameState(GameState.State_Play);
		}
		// This is checked after the Idle branch, so the first tap both starts play and flips the
		// hero's direction in the same call.
		if (m_GameState == GameState.State_Play)
		{
			m_sHeroScript.ChangeHeroHorMoveDirection();
		}
	}

    // Update is called once per frame
    void Update()
    {
        HandleGameState();

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
            {
                // No pause happens while the title scene object is active.
                if (AppController.Instance.m_tTitleScene.gameObject.activeSelf == false)
                {
                    GamePause();
                }
            }
        }
    }

    #endregion
}
