/*
 * Moves the hero sideways under a state machine that runs once per Update. Ready restores the pose
 * captured in Start and goes Idle, and Idle switches to Dribble once the game state is Play.
 * Dribble moves at m_fHMoveSpeed per frame, Invincible moves at double speed for the ghost's
 * duration, and Over plays a death clip and calls GameOver. Direction flips come from the game
 * controller's tap handler, and pausing acts through the game state this class reads every frame.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 英雄控制
/// </summary>
public class HeroController : MonoBehaviour
{

    #region member

    //单例
    public static HeroController instance;

    public static HeroController Instance
    {
        get
        {
            // The first time it is needed, the instance is found by the object name Hero.
            if (instance == null)
            {
                //通过类名私有成员变量获取ScriptController gameObj对象
                instance = GameObject.Find("Hero").GetComponent<HeroController>();
            }
            return instance;
        }
    }


    //Hero水平移动速度
    public float m_fHMoveSpeed;

    //角色Transform
    private Transform m_tHeroTransform;

    //角色Position
    private Vector3 m_vHeroPosition;

    //Hero水平移动方向
    private int m_iHeroHMoveDirection;


    //移动速度
    private float m_fMoveSpeed;

    // 初始Position
    private Vector3 m_vHeroOriginPosition;

    // 初始Rotation
    private Vector3 m_vHeroOriginRotation;

    // 初始Scale
    private Vector3 m_vHeroOriginScale;

    //SpriteAnimator
    private tk2dSpriteAnimator m_sHeroSpriteAnimatorScript;

    //Sprite
    private tk2dSprite m_sHeroSpriteScript;

    //角色当前状态
    public HeroState m_HeroState;

    //死亡类型
    private int m_iHeroDeathType;

    //Hero Ghost Transform
    public Transform m_tHeroGhostTransform;

    //Hero Ghost Script
    private HeroGhostController m_sHeroGhostScript;

    //Hero Ghost StartTime
    private float m_fHeroGhostStartTime;

    //Hero Ghost Position
    private Vector3 m_vHeroGhostPosition;

    //Ghost Label Transform
    public Transform m_tGhostLabel;

    //Ghost Label 音效
    public AudioClip m_GhostLabelSound;

    //向左移动音效
    public AudioClip m_HeroLeftSound;

    //向右移动音效
    public AudioClip m_HeroRightSound;

    //坠落音效
    public AudioClip m_HeroFallSound;

    //失败音效
    public AudioClip m_HeroFailureSound;

    #endregion

    #region unity event

    // Use this for initialization
    void Start()
    {
        //赋值
        m_tHeroTransform = transform;

        //原始数据赋值
        m_vHeroPosition = m_vHeroOriginPosition = m_tHeroTransform.localPosition;
        // These originals are captured only once, so every InitHero restores the pose the hero had
        // when the scene started.
        m_vHeroOriginRotation = m_tHeroTransform.localEulerAngles;
        m_vHeroOriginScale = m_tHeroTransform.localScale;

        //获取脚本
        m_sHeroSpriteScript = GetComponent<tk2dSprite>();
        m_sHeroSpriteAnimatorScript = GetComponent<tk2dSpriteAnimator>();
        m_sHeroGhostScript = m_tHeroGhostTransform.GetComponent<HeroGhostController>();

        // The ghost keeps its x and y; ChangeHeroHorMoveDirection rewrites only z before writing
        // the vector back.
        m_vHeroGhostPosition = m_tHeroGhostTransform.localPosition;
    }

    /// <summary>
    /// 初始化英雄
    /// </summary>
    private void InitHero()
    {
        //赋值
        m_tHeroTransform.localPosition = m_vHeroPosition = m_vHeroOriginPosition;
        m_tHeroTransform.localEulerAngles = m_vHeroOriginRotation;
        m_tHeroTransform.localScale = m_vHeroOriginScale;

        //初始移板方向
        m_iHeroHMoveDirection = -1;

        //停止动画
        if (m_sHeroSpriteAnimatorScript.Playing)
        {
            m_sHeroSpriteAnimatorScript.Stop();
        }

        // Resets the visible frame to main_player_1 after any animation, including a death clip
        // from the previous round.
        m_sHeroSpriteScript.SetSprite("main_player_1");

        //隐藏 Ghost
        m_sHeroGhostScript.HideHeroGhost();

        //默认死亡方式
        m_iHeroDeathType = 1;

        //Ghost Label
        m_tGhostLabel.localPosition = new Vector3(630, 100, -1);
        // The label starts hidden at x 630, and ShowGhostLabel later slides it 600 units to the
        // left.
        m_tGhostLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置英雄状态
    /// </summary>
    /// <param name="state"></param>
    public void SetHeroState(HeroState state)
    {
        m_HeroState = state;
    }


    /// <summary>
    /// 获取Hero Transform对象
    /// </summary>
    /// <returns></returns>
    public Transform GetHeroTransform()
    {
        return m_tHeroTransform;
    }
	/// <summary>
	/// 角色水平移动移动
	/// </summary>
	private void HeroHorMove()
    {
        // Moves by speed times direction each frame, so with speed 5 and direction -1, x drops by
        // 5 per frame. The step is not scaled by Time.deltaTime.
        m_vHeroPosition.x += m_fMoveSpeed*m_iHeroHMoveDirection;
        m_tHeroTransform.localPosition = m_vHeroPosition;
    }

    /// <summary>
    /// 设置角色水平移动速度
    /// </summary>
    /// <param name="speed"></param>
    void SetHeroHorSpeed(float speed)
    {
        this.m_fMoveSpeed = speed;
    }

    /// <summary>
    /// 改变英雄水平移动方向
    /// </summary>
    public void ChangeHeroHorMoveDirection()
    {
        //改变英雄水平移动方向
        m_iHeroHMoveDirection *= -1;
        //改变角色的方向 对称轴（锚点不在中心点）
        m_tHeroTransform.localEulerAngles = new Vector3(0, 90*(1 + m_iHeroHMoveDirection), 0);

        // The rotation set just above gives a y angle of 0 for direction -1 and 180 for direction
        // 1, which mirrors the sprite. Moving left also puts the ghost at z 0.1 and moving right
        // at -0.1, which flips its depth relative to the hero.
        if (m_iHeroHMoveDirection == -1)
        {
            EffectMusicController.Instance.Play(m_HeroLeftSound);
            m_vHeroGhostPosition.z = 0.1f;
        }
        else
        {
            EffectMusicController.Instance.Play(m_HeroRightSound);
            m_vHeroGhostPosition.z = -0.1f;
        }

        m_tHeroGhostTransform.localPosition = m_vHeroGhostPosition;
    }

    /// <summary>
    /// 英雄准备状态
    /// </summary>
    void HandleHeroReady()
    {
        // Runs InitHero once and goes Idle straight away, so the reset never repeats while waiting
        // for play.
        InitHero();
        SetHeroState(HeroState.State_Idle);
    }

    /// <summary>
    /// 英雄Idle状态
    /// </summary>
    void HandleHeroIdle()
    {
        // Entering play from Idle resumes a paused animator before dribbling; during a pause the
        // animator is stopped instead.
        if (GameSceneController.Instance.m_GameState == GameState.State_Play)
        {
            if (m_sHeroSpriteAnimatorScript.Paused)
            {
                m_sHeroSpriteAnimatorScript.Resume();
            }
            SetHeroState(HeroState.State_Dribble);
        }
        if (GameSceneController.Instance.m_GameState == GameState.State_Pause)
        {
            if (m_sHeroSpriteAnimatorScript.Playing)
            {
                m_sHeroSpriteAnimatorScript.Stop();
            }
        }
    }

    /// <summary>
    /// 英雄Dribble状态
    /// </summary>
    void HandleHeroDribble()
    {
        m_sHeroSpriteAnimatorScript.Play("Dribble");

        SetHeroHorSpeed(m_fHMoveSpeed);
        HeroHorMove();

        // The pause check comes after the move, so the frame that sees Pause still moves the hero
        // once before it drops to Idle, where the animation is stopped.
        if (GameSceneController.Instance.m_GameState == GameState.State_Pause)
        {
            SetHeroState(HeroState.State_Idle);
			return;
        }
    }

    /// <summary>
    /// 英雄无敌HandleInvincible
    /// </summary>
    void HandleInvincible()
    {
        // Invincible runs at double speed, so m_fHMoveSpeed 5 gives 10 per frame. It lasts
        // m_fGhostTime seconds from HeroInvincible and then falls back to Dribble. A pause holds the
        // hero in place, still invincible, until play resumes.
        if (GameSceneController.Instance.m_GameState == GameState.State_Pause)
        {
            return;
        }
        m_fMoveSpeed = m_fHMoveSpeed*2.0f;
        HeroHorMove();

        // When time runs out, the speed returns to normal and the state to Dribble; the ghost
        // fades through its own coroutine.
        if (Time.time - m_fHeroGhostStartTime >= m_sHeroGhostScript.m_fGhostTime)
        {
            m_fMoveSpeed = m_fHMoveSpeed;
            SetHeroState(HeroState.State_Dribble);
        }
    }


    /// <summary>
    /// 英雄结束
    /// </summary>
    void HandleHeroOver()
    {
        // Pushes the hero 0.1 toward lower z. Because the state turns Idle at the end, this runs
        // on a single frame.
        m_tHeroTransform.localPosition -= new Vector3(0f, 0f, 0.1f);

        // Only death type 1 plays the failure sound here; type 2 gets its fall sound earlier, from
        // PlayHeroDeath2.
        if (m_iHeroDeathType == 1)
        {
            EffectMusicController.Instance.Play(m_HeroFailureSound);
        }

        m_sHeroSpriteAnimatorScript.Play("Death" + m_iHeroDeathType);

        if (m_iHeroDeathType == 2)
        {
            StartCoroutine(PlayDeathTwo());
        }

        GameSceneController.Instance.GameOver();

        // Switching to Idle ends the Over branch after one frame, and Idle then does nothing while
        // the game state is Over.
        SetHeroState(HeroState.State_Idle);
    }

    IEnumerator PlayDeathTwo()
    {
        yield return new WaitForSeconds(0.4f);

        // After a 0.4 second delay, the hero shrinks by 0.1 and drops 40 every 0.04 seconds. Going
        // from scale 1 to about 0.2 takes around eight steps and roughly 320 units of fall.
        float fHeroScale = 1f;
        while (fHeroScale > 0.2f)
        {
            yield return new WaitForSeconds(0.04f);
            fHeroScale -= 0.1f;
            m_tHeroTransform.localScale = new Vector3(fHeroScale, fHeroScale, fHeroScale);
            m_tHeroTransform.localPosition -= new Vector3(0f, 40f, 0f);
        }
    }

    /// <summary>
    /// 英雄状态机
    /// </summary>
    void HandleHeroState()
    {
        switch (m_HeroState)
        {
            case HeroState.State_Ready:
                HandleHeroReady();
                break;
            case HeroState.State_Idle:
                HandleHeroIdle();
                break;
            case HeroState.State_Dribble:
                HandleHeroDribble();
                break;
            case HeroState.State_Invincible:
                HandleInvincible();
                break;
            case HeroState.State_Over:
                HandleHeroOver();
                break;
        }
    }

    [ContextMenu("HeroDeath1")]
    void PlayHeroDeath1()
    {
        m_iHeroDeathType = 1;
        SetHeroState(HeroState.State_Over);
    }
    [ContextMenu("HeroDeath2")]
    public void PlayHeroDeath2()
    {
        m_iHeroDeathType = 2;
        EffectMusicController.Instance.Play(m_HeroFallSound);

        // Dying while invincible hides the ghost at once instead of letting its fade finish.
        if (m_HeroState == HeroState.State_Invincible)
        {
            m_sHeroGhostScript.HideHeroGhost();
        }

        SetHeroState(HeroState.State_Over);
    }

    [ContextMenu("HeroInvincible")]  
    public void HeroInvincible()
    {
        ShowGhostLabel();

        // The start time is shared with the ghost, so both measure m_fGhostTime from the same
        // moment. A second pickup while invincible restarts the timer for both.
        m_fHeroGhostStartTime = Time.time;
        //显示Ghost
        m_sHeroGhostScript.ShowHeroGhost(m_fHeroGhostStartTime);

        // This is set after ShowHeroGhost, so the ghost still sees the previous state and starts
        // its animation only on a pickup made while not invincible.
        SetHeroState(HeroState.State_Invincible);

    }

    private void ShowGhostLabel()
    {
        m_tGhostLabel.gameObject.SetActive(true);
        EffectMusicController.Instance.Play(m_GhostLabelSound);
        // Slides the label 600 units left over 0.8 seconds in local space, then iTween calls
        // HideGhostLabel on this object.
        iTween.MoveBy(m_tGhostLabel.gameObject, iTween.Hash("amount", new Vector3(-600, 0, 0), "time", 0.8f,
                                                             "islocal", true, "oncomplete",
                                                             "HideGhostLabel", "oncompletetarget",
                                                             this.gameObject));
    }

    private void HideGhostLabel()
    {
        m_tGhostLabel.gameObject.SetActive(false);
        m_tGhostLabel.localPosition = new Vector3(600, 100, -1);
    }

    // Update is called once per frame
    void Update()
    {
        HandleHeroState();
    }
    #endregion
}
