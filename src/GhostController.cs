/*
 * Drives a pooled ghost through a per-frame state machine: Ready, then Idle, then Run, then Over,
 * then Null. Idle waits for the Play state, and Run moves the ghost downward until it passes y =
 * -580. Over deactivates the ghost, restores its sprite and puts it back in the factory's ghost
 * queue. Touching the hero makes the hero invincible and hides the sprite by setting its alpha to
 * 0.
 */
using UnityEngine;

public class GhostController : MonoBehaviour 
{
	private Transform m_tGhostTransform;									

	private float m_fMoveSpeed;									
					
	public Vector3 m_vGhostPosition;								

	private tk2dSpriteAnimator m_sGhostSpriteAnimator;			
	private tk2dSprite m_sGhostSprite;						
	
	public GhostState m_GhostState;
	

	private void Start () 
	{
		m_tGhostTransform = this.transform;
		m_vGhostPosition = m_tGhostTransform.localPosition;

		m_sGhostSpriteAnimator = this.GetComponent<tk2dSpriteAnimator>();		
		m_sGhostSprite = this.GetComponent<tk2dSprite>();

		SetGhostState(GhostState.State_Ready);
	}

	private void InitGhost()
	{
		// Reloads the stored position from the transform, which ProduceGhost has already placed.
		m_vGhostPosition = m_tGhostTransform.localPosition;

		if(m_sGhostSpriteAnimator.Playing)
			m_sGhostSpriteAnimator.Stop();
	}

	private void GhostMove()
	{		
		// Moves a fixed amount on each Update call, not scaled by frame time.
		m_vGhostPosition.y -= m_fMoveSpeed;

		m_tGhostTransform.localPosition = m_vGhostPosition;		
	}
	
	public void SetGhostState(GhostState state)
	{
		m_GhostState = state;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Hero")
		{
			HeroController.Instance.HeroInvincible();
			m_sGhostSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);	
		}
	}
	
	private void HandleGhostReady()
	{
		InitGhost();
		
		SetGhostState(GhostState.State_Idle);
	}
	
	private void HandleGhostIdle()
	{
		// The ghost stays in Idle until the game is in Play. Pausing while in Idle stops the
		// animation and sets the speed to zero.
		if(GameSceneController.Instance.m_GameState == GameState.State_Play)
		{	
			if(m_sGhostSpriteAnimator.Paused)
				m_sGhostSpriteAnimator.Resume();
			
			m_fMoveSpeed = 5.0f;
			
			m_sGhostSpriteAnimator.Play("Ghost");
			SetGhostState(GhostState.State_Run);
		}

		if(GameSceneController.Instance.m_GameState == GameState.State_Pause)
		{
			if(m_sGhostSpriteAnimator.Playing)
				m_sGhostSpriteAnimator.Stop();

			m_fMoveSpeed = 0.0f;
		}

		if(GameSceneController.Instance.m_GameState == GameState.State_Over)
		{
			
		}
	}
	
	private void HandleGhostRun()
	{
		GhostMove();
		
		if(GameSceneController.Instance.m_GameState == GameState.State_Pause || 
		   GameSceneController.Instance.m_GameState == GameState.State_Over)
		{
			m_fMoveSpeed = 0.0f;
			SetGhostState(GhostState.State_Idle);
		}
		else
		{
			// The ghost falls three times faster while the hero is invincible.
			if(HeroController.Instance.m_HeroState == HeroState.State_Invincible)
				m_fMoveSpeed = 15.0f;
			else
				m_fMoveSpeed = 5.0f;
		}
	
		if(m_tGhostTransform.localPosition.y <= -580.0f)
		{
			SetGhostState(GhostState.State_Over);
		}
	}
	
	private void HandleGhostOver()
	{		
		this.gameObject.SetActive(false);
		m_sGhostSpriteAnimator.Stop();
		// The ghost is parked at the origin, slightly in front of the enemy depth of -1.
		m_tGhostTransform.localPosition = m_vGhostPosition = new Vector3(0.0f, 0.0f, -0.9f);

		// Restores visibility if a hit on the hero had hidden the sprite.
		if(m_sGhostSprite.color.a == 0.0f)
		{
			m_sGhostSprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		SetGhostState(GhostState.State_Ready);		

		EnemyFactoryController.Instance.m_qGhostQueue.Enqueue(m_tGhostTransform);
		// The state ends as Null, so the pooled ghost does nothing until ProduceGhost sets it to
		// Ready again.
		SetGhostState(GhostState.State_Null);
	}

	private void HandleGhostState()
	{
		switch(m_GhostState)
		{
			case GhostState.State_Ready:
				HandleGhostReady();
				break;
			
			case GhostState.State_Idle:
				HandleGhostIdle();
				break;
			
			case GhostState.State_Run:
				HandleGhostRun();
				break;
			
			case GhostState.State_Over:
				HandleGhostOver();
				break;

			case GhostState.State_Null:
				break;

			default:
				break;
		}
	}
	
	void Update () 
	{		
		HandleGhostState();

		// While the factory is restarting, any active ghost is forced to Over so that it returns
		// to the pool.
		if(EnemyFactoryController.Instance.m_bIsInitEnemy)
		{
			SetGhostState(GhostState.State_Over);
		}
			
	}
}
