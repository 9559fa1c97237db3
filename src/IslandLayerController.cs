/*
 * Drives three island transforms through a per-frame state machine that reads the game state and
 * the hero state. Ready puts every island back at the position captured in Start, reinitializes
 * each island's IslandVMove and moves on to Idle. Idle waits for the game to play, or zeroes
 * speeds while paused. Run pushes a speed into each IslandVMove every frame. The IslandVMove
 * components do the actual per-frame movement using whatever speed this controller last set.
 */
using UnityEngine;

public class IslandLayerController : MonoBehaviour
{
    //单例
    public static IslandLayerController instance;
    //岛根节点
    public Transform m_tIsland0Transform;
    public Transform m_tIsland1Transform; 
    public Transform m_tIsland2Transform; 
    //岛屿每帧纵向移动的距离
    public float m_fIslandVSpeed;
    //记录当前岛行状态
    public IslandLayerState m_IslandLayerState;

    //默认岛在摄影机内的位置
    private Vector3 m_vIsland0OriginPosition;
    private Vector3 m_vIsland1OriginPosition;
    private Vector3 m_vIsland2OriginPosition;

    /// <summary>
    /// Gets the instance 用于全局访问
    /// </summary>
    /// <value>The instance.</value>
    public static IslandLayerController Instance
    {
        get
        {
            if (instance == null)
            {
                // The lookup runs once and is then cached; GameObject.Find only sees active
                // objects, so an active object named IslandLayer must exist on first access.
                instance = GameObject.Find("IslandLayer").GetComponent<IslandLayerController>();
            }
            return instance;
        }
    }

    //MonoBehaviour
    void Start()
    {
        // Origins are captured in Start, so calling InitIsland before Start would move all islands
        // to the zero vector.
        m_vIsland0OriginPosition = m_tIsland0Transform.localPosition;
        m_vIsland1OriginPosition = m_tIsland1Transform.localPosition;
        m_vIsland2OriginPosition = m_tIsland2Transform.localPosition;
    }

    //初始化岛根节点
    public void InitIsland()
    {
        // Island 0 is the only one checked here, so it can be reset and reinitialized even after
        // being switched off.
        if(!m_tIsland0Transform.gameObject.activeSelf)
        {
            m_tIsland0Transform.gameObject.SetActive(true);
        }
        m_tIsland0Transform.localPosition = m_vIsland0OriginPosition;
        m_tIsland1Transform.localPosition = m_vIsland1OriginPosition;
        m_tIsland2Transform.localPosition = m_vIsland2OriginPosition;
        //通过IslandVMove初始化各岛链
        m_tIsland1Transform.GetComponent<IslandVMove>().InitIslandType();
        m_tIsland2Transform.GetComponent<IslandVMove>().InitIslandType();
        m_tIsland0Transform.GetComponent<IslandVMove>().InitIslandType();

    }

    //设置岛链走动速度
    public void SetIslandSpeed(float speed)
    {
        m_tIsland2Transform.GetComponent<IslandVMove>().m_fIslandTypeVSpeed = speed;
        m_tIsland1Transform.GetComponent<IslandVMove>().m_fIslandTypeVSpeed = speed;
        // An inactive island 0 keeps its old speed; inactive objects get no Update, so it does not
        // move anyway.
        if(m_tIsland0Transform.gameObject.activeSelf)
        {
            m_tIsland0Transform.GetComponent<IslandVMove>().m_fIslandTypeVSpeed = speed;
        }
    }

    //设置岛链状态
    public void SetIslandLayerState(IslandLayerState state)
    {
        m_IslandLayerState = state;
    }
    //当前岛链状态为准备状态
    void HandleIslandLayerReady()
    {
        // Ready lasts a single frame: one reset, then Idle.
        InitIsland();
        //岛链Layer准备工作完毕进入空闲状态
        SetIslandLayerState(IslandLayerState.State_Idle);
    }

    //Idle状态下如果此时游戏处于运行状态iLand也随之进入运行状态
    //如果游戏状态时pause岛链设置为不动
    void HandleIslandLayerIdle()
    {
        // These are two separate checks: Play switches to Run on the next frame, while Pause
        // zeroes the speeds but stays in Idle; any other game state leaves the speeds untouched.
        if(GameSceneController.Instance.m_GameState == GameState.State_Play)
        {
            SetIslandLayerState(IslandLayerState.State_Run);
        }
        if (GameSceneController.Instance.m_GameState == GameState.State_Pause)
        {
            //岛链状态设置为暂停
            SetIslandSpeed(0);
        }
    }

    //当前为运行状态确定岛链的运行速度如果此时游戏结束速度设置为0
    void HandleIslandRun()
    {
        // The order of these checks decides which rule wins: pause first, then invincibility, then
        // game over. An invincible hero during State_Over therefore still gets the fast speed.
        if(GameSceneController.Instance.m_GameState == GameState.State_Pause)
        {
            //岛链转为暂停状态
            SetIslandLayerState(IslandLayerState.State_Idle);
        } else if (HeroController.Instance.m_HeroState == HeroState.State_Invincible)
        {
            //如果英雄处于invincible状态岛链加速运行
            if (m_tIsland1Transform.localPosition.y > m_tIsland2Transform.localPosition.y)
            {
                m_tIsland1Transform.localPosition -= new Vector3(0, 3 * m_fIslandVSpeed, 0);
            }
            else
            {
                m_tIsland2Transform.localPosition -= new Vector3(0, 3 * m_fIslandVSpeed, 0);
            }
            // With a base speed of 0.02, the islands move 0.06 per frame while the hero is
            // invincible.
            SetIslandSpeed(3*m_fIslandVSpeed);
        } else if (GameSceneController.Instance.m_GameState == GameState.State_Over)
        {
            //游戏结束了
            SetIslandSpeed(0);
        } else
        {
            SetIslandSpeed(m_fIslandVSpeed);
        }
    }

    //岛链层状态机
    void HandleIslandLayerState()
    {
        // Any state without a case, or an unset one, leaves the islands as they are.
        switch (m_IslandLayerState)
        {
            case IslandLayerState.State_Ready:
                HandleIslandLayerReady();
                break;
            case IslandLayerState.State_Idle:
                HandleIslandLayerIdle();
                break;
            case IslandLayerState.State_Run:
                HandleIslandRun();
                break;
            default:
                break;
        }
    }

    //每帧执行岛链层状态机
    void Update()
    {
        HandleIslandLayerState();
    }
}
