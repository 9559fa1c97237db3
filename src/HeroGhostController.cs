using System.Collections;
using UnityEngine;

/// <summary>
/// Ghost afterimage shown during invincibility. It is shown and hidden only through sprite alpha;
/// the object stays active.
/// </summary>
public class HeroGhostController : MonoBehaviour
{
    //残影时间
    public float m_fGhostTime;

    //Hero Ghost Transform
    private Transform m_tHeroGhostTransform;

    //Hero Ghost Script
    private tk2dSprite m_sHeroGhostSprite;

    //Hero Ghost StartTime
    private float m_fHeroGhostStartTime;

    //Use this for initialization
    private void Start()
    {
        //赋值
        m_tHeroGhostTransform = transform;
        m_sHeroGhostSprite = GetComponent<tk2dSprite>();
    }

    //初始化HeroGhost
    private void InitHeroGhost()
    {
        // Clears the scale and alpha left over from the previous pulse and fade.
        if (m_tHeroGhostTransform.localScale.x != 1.0f)
        {
            m_tHeroGhostTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        if (m_sHeroGhostSprite.color.a != 1.0f)
        {
            m_sHeroGhostSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// 隐藏Ghost
    /// </summary>
    public void HideHeroGhost()
    {
        m_sHeroGhostSprite.color = new Color(1.0f, 1.0f, 1.0f, 0);
    }

    /// <summary>
    /// 显示Ghost
    /// </summary>
    public void ShowHeroGhost(float startTime)
    {
        m_fHeroGhostStartTime = startTime;
        //显示GHOST
        m_sHeroGhostSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // On a fresh activation the caller has not yet set Invincible, so the coroutine starts. A
        // repeat pickup only refreshes the start time, and that extends the loop already running.
        if (HeroController.Instance.m_HeroState == HeroState.State_Invincible)
        {
            //如果Hero已经无敌不必启动协程
            return;
        }

        // A fade left from the last pickup would hide this ghost, so it stops first.
        StopAllCoroutines();
        //开启协程播放残影动画   
        StartCoroutine(PlayHeroGhost());
    }

    /// <summary>
    /// 播放Ghost效果特效
    /// </summary>
    public IEnumerator PlayHeroGhost()
    {
        //初始化图片的Transform参数和Sprite参数
        InitHeroGhost();

        bool isAdd = true;
		// Each "yield return 5" waits a single frame. The scale pulses between 1.0 and about 1.4
		// at 0.1 per frame, taking four frames each way.
		while ((Time.time - m_fHeroGhostStartTime) < m_fGhostTime)
		{
            //等待
            yield return 5;
            if (isAdd)
            {
                m_tHeroGhostTransform.localScale +=
                    new Vector3(0.1f, 0.1f, 0);

                if (m_tHeroGhostTransform.localScale.x >= 1.4f)
                {
                    isAdd = false;
                }
            }
            else
            {
                m_tHeroGhostTransform.localScale -=
                    new Vector3(0.1f, 0.1f, 0);

                if (m_tHeroGhostTransform.localScale.x <= 1.0f)
                {
                    isAdd = true;
                }
            }
		}
        // Alpha drops 0.05 per frame, about 20 frames from full. HideHeroGhost then sets it to
        // exactly 0.
        while(m_sHeroGhostSprite.color.a > 0)
        {
            yield return 3;
            m_sHeroGhostSprite.color -= new Color(0, 0,  0, 0.05f);
        }

        //隐藏Ghost
        HideHeroGhost();
    }


    // Update is called once per frame
    private void Update()
    {
    }
}
