/*
 * Relays a trigger to the linked enemy: a HeroDribble-tagged collider entering while the hero is
 * not invincible sends the enemy back to Idle, which moves it on to Wait when the game is playing.
 */
using UnityEngine;

public class EnemyElamController : MonoBehaviour {
	public Transform m_tEnemyTransform;
	
	private EnemyController m_sEnemyControllerScript;
	
	// Use this for initialization
	void Start () {
		m_sEnemyControllerScript = m_tEnemyTransform.GetComponent<EnemyController>();
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "HeroDribble"){
			if(HeroController.Instance.m_HeroState != HeroState.State_Invincible){
				m_sEnemyControllerScript.SetEnemyState(EnemyState.State_Idle);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
