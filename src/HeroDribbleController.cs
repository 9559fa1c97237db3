/*
 * Ends the round when a collider tagged EnemyElam enters this object's trigger while the hero is
 * not invincible. It sets the hero to Over, whose handler plays the death, and sets the game state
 * to Over.
 */
using UnityEngine;

/// <summary>
/// 英雄带球控制
/// </summary>
public class HeroDribbleController : MonoBehaviour
{

    #region member

    //主角Transform
    public Transform m_tHeroTransform;
    //主角控制脚本
    private HeroController m_sHeroControllerScript;
    #endregion

    #region unity event

    // Use this for initialization
    void Start()
    {
        m_sHeroControllerScript = m_tHeroTransform.GetComponent<HeroController>();
    }

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "EnemyElam" && HeroController.Instance.m_HeroState != HeroState.State_Invincible)
        {
            m_sHeroControllerScript.SetHeroState(HeroState.State_Over);
            GameSceneController.Instance.SetGameState(GameState.State_Over);
        }
	}

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}
