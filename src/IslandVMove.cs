/*
 * Moves one island strip down by m_fIslandTypeVSpeed every frame, with behavior chosen by its
 * type. Hide strips switch themselves off once past a threshold, Loop strips jump above their
 * partner strip to scroll endlessly, and None strips only move. The position lives in a cached
 * vector that is written to the transform on each step. Start captures the origin and computes the
 * threshold from renderer heights. InitIslandType restores the origin with zero speed.
 */
using UnityEngine;

public class IslandVMove : MonoBehaviour
{
    //岛链的运动速度
    public float m_fIslandTypeVSpeed;
    //当前岛链的类型
    public IslandType m_IslandType;
    //背景
    public Transform m_tIslandBg;
    //另外一个岛链
    public Transform m_tOtherIslandLoop;

    //岛链Transform
    private Transform m_tIsland;
    //岛链的位置 
    private Vector3 m_vIslandPosition;
    //岛链移动到屏幕场景之外的Y值
    private float m_fHandlePositionY;
    //背景图的高度
    private float m_fIslandBgHeight;
    //岛链高度
    private float m_fIslandHeight;

    //默认岛链位置
    private Vector3 m_vIslandOriginPosition;

	// Use this for initialization
    //MonoBehaviour
	void Start () 
    {
        m_tIsland = transform;
        m_vIslandPosition = m_vIslandOriginPosition = m_tIsland.localPosition;
        m_fIslandBgHeight = m_tIslandBg.gameObject.renderer.bounds.size.y;
        m_fIslandHeight = gameObject.renderer.bounds.size.y;
        // With a background 10 high and an island 4 high, the threshold is -5 - 2 = -7.
        m_fHandlePositionY = -m_fIslandBgHeight * 0.5f - m_fIslandHeight * 0.5f;
	}

    //初始化岛链
    public void InitIslandType()
    {
        //位置初始化
        m_tIsland.localPosition = m_vIslandOriginPosition;
        m_vIslandPosition = m_vIslandOriginPosition;

        // Speed stays zero until IslandLayerController sets it.
        m_fIslandTypeVSpeed = 0;

        // Only Hide strips can have switched themselves off, so only they are reactivated.
        if (m_IslandType == IslandType.Type_Hide)
        {
            if(!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
        }
    }

    //不同岛链类型执行不同的操作
    void HandleIslandType()
    {
        if (m_IslandType == IslandType.Type_Hide)
        {
            //岛超出位移范围消失
            if (m_tIsland.localPosition.y <= m_fHandlePositionY)
            {
                // Deactivation stops later Updates, but the move below still runs for this frame.
                gameObject.SetActive(false);
            }
            IslandVerMove();
        }
        if(m_IslandType == IslandType.Type_Loop)
        {
            if(m_tIsland.localPosition.y <= m_fHandlePositionY)
            {
                // The strip is placed one of its own heights above its partner. With the partner
                // at y 1 and a height of 4 it lands at y 5, so two strips of equal height tile
                // with no gap.
                m_vIslandPosition.y = m_tOtherIslandLoop.localPosition.y + m_fIslandHeight;
                m_tIsland.localPosition = m_vIslandPosition;
            }
            IslandVerMove();
        }
        if (m_IslandType == IslandType.Type_None)
        {
            IslandVerMove();
        }
    }

    void IslandVerMove()
    {
        // The speed is a distance per frame, not scaled by Time.deltaTime, so scroll speed follows
        // frame rate.
        m_vIslandPosition.y -=  m_fIslandTypeVSpeed;
        m_tIsland.localPosition = m_vIslandPosition;
    }

    void Update()
    {
        HandleIslandType();
    }
}
