/*
 * Passes a trigger contact from an object tagged "HeroGhost" to the linked enemy's
 * EnemyController, but only while the hero is invincible.
 */
using UnityEngine;

public class EnemyGhostController : MonoBehaviour
{
	public Transform m_tEnemyTransform;

	private EnemyController m_sEnemyControllerScript;

	private void Start()
	{
		m_sEnemyControllerScript = m_tEnemyTransform.GetComponent<EnemyController>();
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "HeroGhost")
		{		
			if(HeroController.Instance.m_HeroState == HeroState.State_Invincible)
			{
				m_sEnemyControllerScript.HandleHeroGhost();
			}			
		}
	}
	
	private void Update()
	{
	
	}
}
