/*
 * Drives one pooled enemy as a per-frame state machine that moves it down toward the hero. After
 * Ready resets it, it idles until the game plays, descends in Wait, and once within detection
 * range follows the hero's x. Passing below the hero counts it as crossed; a knock from an
 * invincible hero sends it flying off; touching another enemy makes it sidestep. In Over it falls
 * until y -580, then CycleEnemy returns it to the factory queue.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {
	public EnemyState m_EnemyState;
	
	private Transform m_tEnemyTransform;
	
	private Vector3 m_vEnemyPosition;
	
	/// <summary>
	/// -1, 0 or 1: which way the enemy drifts sideways, multiplied by the horizontal speed on each
	/// move.
	/// </summary>
	private int m_iEnemyHMoveDirection;
	
	public float m_fHorMoveSpeedX;
	public float m_fVerMoveSpeedY;
		
	/// <summary>
	/// Working speeds copied from the public bases in InitEnemy; horizontal drops to 0 once the
	/// enemy is passed or knocked, which also keeps Getaway from starting.
	/// </summary>
	private float m_fEnemyHorSpeedX;
	private float m_fEnemyVerSpeedY;
	
	private Vector3 m_vEnemyOriginPosition;
	private Vector3 m_vEnemyOriginRotation;
	
	private tk2dSpriteAnimator m_sEnemySpriteAnimatorScript;
	private tk2dSprite m_sEnemySpriteScript;
	
	/// <summary>
	/// Multiplier on m_fEnemyDetectRange; with the default range of 240 and degree 2, Follow starts
	/// when the enemy is 480 units above the hero.
	/// </summary>
	private int m_iEnemyDetectDegree;
	
	private Transform m_tHeroTransform;
		
	public int m_iEnemyPositionType;
	
	public float m_fEnemyDetectRange = 240;
	
	private Transform m_tCollideEnemyTransform;
	
	public Transform m_tKnockTranslateEnemyTransform;
	public Transform m_tKnockRotateEnemyTransform;
	
	private bool m_bIsKnock;
	
	public int m_iKnockDirection;
	
	public AudioClip m_KnockSound;
	
	// Use this for initialization
	void Start () {
		m_tEnemyTransform = transform;
		
		m_vEnemyOriginPosition = m_vEnemyPosition = m_tEnemyTransform.localPosition;
		m_vEnemyOriginRotation = m_tEnemyTransform.localEulerAngles;
		
		m_sEnemySpriteAnimatorScript = GetComponent<tk2dSpriteAnimator>();
		m_sEnemySpriteScript = GetComponent<tk2dSprite>();
				
		m_tHeroTransform = HeroController.Instance.GetHeroTransform();
				
		SetEnemyState(EnemyState.State_Ready);
	}
	
	/// <summary>
	/// InitEnemy resets the degree to 2 when the Ready state is handled, so a value set before then
	/// is overwritten.
	/// </summary>
	public void SetEnemyDetectDegree(int deg){
		m_iEnemyDetectDegree = deg;
	}
	
	public void SetEnemyState(EnemyState state){
		m_EnemyState = state;
	}

	
	
	private void InitEnemy(){
		m_vEnemyPosition = m_tEnemyTransform.localPosition;
		
		if(m_sEnemySpriteAnimatorScript.Playing){
			m_sEnemySpriteAnimatorScript.Stop();	
		}
		
		m_sEnemySpriteScript.SetSprite("main_enemy_1");

		m_iEnemyHMoveDirection = 0;
		
		m_fEnemyHorSpeedX = m_fHorMoveSpeedX;
		m_fEnemyVerSpeedY = m_fVerMoveSpeedY;
		
		m_bIsKnock = false;
		
		m_iEnemyDetectDegree = 2;
	}
	
	private void EnemyMove(){		
		m_vEnemyPosition.y -= m_fEnemyVerSpeedY;
		
		// Vertical motion is always downward; horizontal motion follows m_iEnemyHMoveDirection, so
		// 0 keeps x fixed.
		m_vEnemyPosition.x += m_iEnemyHMoveDirection * m_fEnemyHorSpeedX;
				
		m_tEnemyTransform.localPosition = m_vEnemyPosition;
	}
	
	private void DetectHeroDirection(){
		if(m_tHeroTransform.localPosition.x > m_tEnemyTransform.localPosition.x){
			m_iEnemyHMoveDirection = 1;
		}else if(m_tHeroTransform.localPosition.x < m_tEnemyTransform.localPosition.x){
			m_iEnemyHMoveDirection = -1;
		}else{
			m_iEnemyHMoveDirection = 0;
		}
		
	}
	
	public void HandleHeroGhost(){
		if(HeroController.Instance.m_HeroState == HeroState.State_Invincible){
			// Knocked away from the hero: a hero at or to the right of the enemy sends it left
			// (-1).
			if(m_tHeroTransform.localPosition.x >= m_tEnemyTransform.localPosition.x){
				m_iKnockDirection = -1;
			}else{
				m_iKnockDirection = 1;	
			}
			
			EffectMusicController.Instance.Play(m_KnockSound);
			
			SetEnemyState(EnemyState.State_Knock);
		}
	}
	
	/// <summary>
	/// Touching another enemy makes this one steer away from it, unless it can no longer move
	/// sideways (passed or knocked).
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Enemy" && m_fEnemyHorSpeedX != 0){
			m_tCollideEnemyTransform = other.transform;
			
			SetEnemyState(EnemyState.State_Getaway);
		}
	}
	
	
	private void HandleEnemyReady(){
		InitEnemy();
		
		SetEnemyState(EnemyState.State_Idle);	
	}
	private void HandleEnemyIdle(){
		if(GameSceneController.Instance.m_GameState == GameState.State_Play){
			if(m_sEnemySpriteAnimatorScript.Paused){
				m_sEnemySpriteAnimatorScript.Resume();		
			}
			
			m_fEnemyVerSpeedY = m_fVerMoveSpeedY;
			
			SetEnemyState(EnemyState.State_Wait);
		}
		
		if(GameSceneController.Instance.m_GameState == GameState.State_Pause){
			if(m_sEnemySpriteAnimatorScript.Playing){
				m_sEnemySpriteAnimatorScript.Stop();		
			}
		}
		
		if(GameSceneController.Instance.m_GameState == GameState.State_Over){
			m_sEnemySpriteAnimatorScript.Play("Wait");
		}
	}
	private void HandleEnemyWait(){
		m_sEnemySpriteAnimatorScript.Play("Wait");
		
		EnemyMove();
		
		// Vertical gap to the hero; for example, an enemy at y 700 and a hero at 200 give 500,
		// still above 480, so it keeps waiting.
		if(m_tEnemyTransform.localPosition.y - m_tHeroTransform.localPosition.y <= m_iEnemyDetectDegree*m_fEnemyDetectRange){
			SetEnemyState(EnemyState.State_Follow);
		}
		
		if((GameSceneController.Instance.m_GameState == GameState.State_Pause) || (GameSceneController.Instance.m_GameState == GameState.State_Over)){
			m_fEnemyVerSpeedY = 0;
			
			SetEnemyState(EnemyState.State_Idle);
		}
		
	}
	private void HandleEnemyFollow(){
		DetectHeroDirection();
		
		if((GameSceneController.Instance.m_GameState == GameState.State_Pause) || (GameSceneController.Instance.m_GameState == GameState.State_Over)){
			m_fEnemyVerSpeedY = 0;
			SetEnemyState(EnemyState.State_Idle);
		}
		
		// Positive while the enemy is above the hero: 100 or more plays Follow, 0 to 100 plays
		// Wait, and below 0 means the hero has passed it.
		float distance = m_tEnemyTransform.localPosition.y - m_tHeroTransform.localPosition.y;
		if(distance >= 100){
			m_sEnemySpriteAnimatorScript.Play("Follow");
		}else if(distance >= 0){
			m_sEnemySpriteAnimatorScript.Play("Wait");
			
			// Close to a hero that is not invincible, the vertical speed rises to 1.2 times the
			// base.
			if(HeroController.Instance.m_HeroState != HeroState.State_Invincible && Vector3.Distance(m_tEnemyTransform.localPosition,m_tHeroTransform.localPosition ) < 100){
				m_fEnemyVerSpeedY = m_fVerMoveSpeedY*1.2f;	
			}
			
		}else{
			m_fEnemyVerSpeedY = m_fVerMoveSpeedY;
			
			m_sEnemySpriteAnimatorScript.Play("Over");
			
			if(m_iEnemyHMoveDirection == 1){
				m_tEnemyTransform.localEulerAngles = new Vector3(0,180,0);
			}
			
			m_fEnemyHorSpeedX = 0;
			
			// Reached once per passed enemy, since the state becomes Over right after.
			GameSceneController.Instance.UpdateCrossEnemy();
			
			SetEnemyState(EnemyState.State_Over);
		}
		EnemyMove();
	}
	private void HandleEnemyKnock(){
		
		// A pause holds it as it is; going idle would make it chase the hero and count as passed
		// on resume.
		if(GameSceneController.Instance.m_GameState == GameState.State_Pause){
			return;
		}
		if(GameSceneController.Instance.m_GameState == GameState.State_Over){
			m_fEnemyVerSpeedY = 0;
			SetEnemyState(EnemyState.State_Idle);
		}
		
		// Alpha 0 hides the enemy sprite while the knock child shows its flight; CycleEnemy checks
		// this alpha to know it must restore the knock visuals.
		m_sEnemySpriteScript.color = new Color(1,1,1,0);
		
		m_fEnemyHorSpeedX = 0;		
		
		EnemyMove();
		
		m_bIsKnock = true;
		m_tKnockTranslateEnemyTransform.gameObject.SetActive(true);
		
		// At or below y 0 it continues as Over and is recycled at -580.
		if(m_tEnemyTransform.localPosition.y <= 0){
			SetEnemyState(EnemyState.State_Over);
		}
		
	}
	private void HandleEnemyGetaway(){
		if(GameSceneController.Instance.m_GameState == GameState.State_Pause || GameSceneController.Instance.m_GameState == GameState.State_Over){
			m_fEnemyVerSpeedY = 0;
			SetEnemyState(EnemyState.State_Idle);
		}
		
		// Measured from the x before this move; the enemy moves away from the other one's side, so
		// x 100 against 130 gives -30 and it goes left until the gap reaches 80.
		float distance = m_vEnemyPosition.x - m_tCollideEnemyTransform.localPosition.x;
		
		if(distance < 0){
			m_iEnemyHMoveDirection = -1;
		}else{
			m_iEnemyHMoveDirection = 1;
		}
		
		m_vEnemyPosition.x += m_iEnemyHMoveDirection * m_fEnemyHorSpeedX;
		
		m_vEnemyPosition.y -= m_fEnemyVerSpeedY;
		
		m_tEnemyTransform.localPosition = m_vEnemyPosition;
		
		if(distance>=80 || distance <= -80){
			SetEnemyState(EnemyState.State_Follow);	
		}
		
	}
	private void HandleEnemyOver(){
		// A pause holds it as it is; going idle would make it chase the hero and count as passed
		// on resume.
		if(GameSceneController.Instance.m_GameState == GameState.State_Pause){
			return;
		}
		if(GameSceneController.Instance.m_GameState == GameState.State_Over){
			m_fEnemyVerSpeedY = 0;
			SetEnemyState(EnemyState.State_Idle);
		}
		
		EnemyMove();
		
		// Type-0 enemies first have the factory add a new line before this one is recycled.
		if(m_tEnemyTransform.localPosition.y <= -580f){
			if(m_iEnemyPositionType == 0){
				EnemyFactoryController.Instance.AddNewLine();	
			}
			
			CycleEnemy();
		}
		
	}
	
	/// <summary>
	/// Returns the enemy to the factory pool: hidden, reset to (0,0,-1) with no rotation, knock
	/// visuals restored, and left in State_Null so Update's switch does nothing until its state is
	/// set again.
	/// </summary>
	public void CycleEnemy(){
		gameObject.SetActive(false);
		
		Color tempColor = m_sEnemySpriteScript.color;
		if(tempColor.a == 0){
			m_bIsKnock = false;
			m_sEnemySpriteScript.color = new Color(1,1,1,1);
			
			m_tKnockTranslateEnemyTransform.localPosition = new Vector3(0,0,0);
			m_tKnockTranslateEnemyTransform.gameObject.SetActive(false);
		}
		
		m_tEnemyTransform.localPosition = m_vEnemyPosition = new Vector3(0, 0, -1);
		m_tEnemyTransform.localEulerAngles = new Vector3(0,0,0);
		
		m_EnemyState = EnemyState.State_Null;
		
		
		
		EnemyFactoryController.Instance.m_qEnemyFactoryQueue.Enqueue(m_tEnemyTransform);
	}
	
	private void HandleEnemyState(){
		switch(m_EnemyState){
			case EnemyState.State_Ready:
				HandleEnemyReady();
				break;
			case EnemyState.State_Idle:
				HandleEnemyIdle();
				break;
			case EnemyState.State_Wait:
				HandleEnemyWait();
				break;
			case EnemyState.State_Follow:
				HandleEnemyFollow();
				break;
			case EnemyState.State_Knock:
				HandleEnemyKnock();
				break;
			case EnemyState.State_Getaway:
				HandleEnemyGetaway();
				break;
			case EnemyState.State_Over:
				HandleEnemyOver();
				break;
			default:
				break;
					
		}
	}
	
	// Update is called once per frame
	void Update () {
		HandleEnemyState();
		
		// While the factory's flag is set, each active enemy is recycled every frame.
		if(EnemyFactoryController.Instance.m_bIsInitEnemy){
			CycleEnemy();
		}
		
		// Applied after the state handler, so this speed, not one a handler just set, is what the
		// next frame's move uses; an invincible hero makes enemies fall three times faster.
		if(HeroController.Instance.m_HeroState == HeroState.State_Invincible){
			m_fEnemyVerSpeedY = 3*m_fVerMoveSpeedY;
		}else{
			m_fEnemyVerSpeedY = m_fVerMoveSpeedY;
		}
		
		if(m_bIsKnock){
			// Each frame the knock child moves 15 units sideways in m_iKnockDirection and 33 units
			// up, and turns 20 degrees the same way.
			m_tKnockTranslateEnemyTransform.Translate(new Vector3(m_iKnockDirection*0.5f,1.1f,0)*30);
			
			m_tKnockRotateEnemyTransform.Rotate(new Vector3(0,0,20*m_iKnockDirection));
		}
		
	}
}
