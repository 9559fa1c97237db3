/*
 * Keeps pools of enemy and ghost transforms and places enemies in horizontal lines at rising
 * heights. On the first InitEnemys call it creates both pools as inactive children of the factory.
 * On later calls it runs Restart, which raises m_bIsInitEnemy for 0.2 seconds so active ghosts
 * return to the pool, and then lays out the first lines again. After that, each AddNewLine call
 * places one more line above the last enemy placed, and sometimes a ghost as well.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyFactoryController : MonoBehaviour 
{
	public static EnemyFactoryController instance = null;
	public static EnemyFactoryController Instance
	{
		get
		{
			// The factory is found lazily by the GameObject name "EnemyFactory", so the scene must
			// contain an object with that name and this component.
			if(instance == null)
				instance = GameObject.Find("EnemyFactory").GetComponent<EnemyFactoryController>();
			return instance;
		}
	}

	public Queue<Transform> m_qEnemyFactoryQueue;						
	public Transform m_tEnemyPrefab;							
	
	private float m_fLineDistance = 240.0f;
	private float m_fCurrentLinePosition;

	private int m_iEnemyTotalCount = 0;
	
	public Transform m_tLastEnemyTransform;
	
	private bool m_bIsCreateLoop = false;
	public bool m_bIsInitEnemy = false;							

	public Transform m_tGhostTransform;
	public Queue<Transform> m_qGhostQueue;


	private void Start()
	{
		m_qEnemyFactoryQueue = new Queue<Transform>();
		m_qGhostQueue = new Queue<Transform>();
	}

	public void InitEnemys()
	{		
		m_bIsCreateLoop = false;
		m_bIsInitEnemy = false;			
		m_iEnemyTotalCount = 0;		

		// A non-empty pool means the pools were already built, so this call only restarts the
		// layout instead of creating more objects.
		if(m_qEnemyFactoryQueue.Count != 0)
		{
			StartCoroutine(Restart());
			return;
		}

		// Each line takes one to three enemies from this pool, and Queue.Dequeue throws on an
		// empty queue, so placed enemies must come back to the queue before it runs dry.
		for(int i = 0; i < 21; i++)
		{
			Transform newEnemyTransform = (Transform)Instantiate(m_tEnemyPrefab);
			newEnemyTransform.parent = this.transform;
			m_qEnemyFactoryQueue.Enqueue(newEnemyTransform);
			newEnemyTransform.gameObject.SetActive(false);
		}

		for(int i = 0; i < 10; i++)
		{
			Transform ghost = (Transform)Instantiate(m_tGhostTransform);
			ghost.parent = this.transform;
			m_qGhostQueue.Enqueue(ghost);
			ghost.gameObject.SetActive(false);
		}

		InitEnemyFactory();
	}

	private void RestartGame()
	{
		StartCoroutine(Restart());
	}

	private IEnumerator Restart()
	{
		m_bIsInitEnemy = true;
		
		yield return new WaitForSeconds(0.2f);

		m_bIsInitEnemy = false;

		InitEnemyFactory();	
	}	

	private void InitEnemyFactory()
	{		
		// Starting at 240 and adding 480 for each line puts the first line at 720, the next at
		// 1200, and so on.
		m_fCurrentLinePosition = m_fLineDistance;
		
		for(int i = 0; i < 6; i++)
		{				
			// The integer overload of Random.Range excludes its upper bound, so degree is always 2
			// here.
			int degree = Random.Range(2, 3);

			m_fCurrentLinePosition += degree * m_fLineDistance;

			ProduceEnemy(degree);			
		}
	}

	private void ProduceEnemy(int degree)
	{			
		int randNum = RandomLineNum();
		Transform enemy = null;
		float[] randArray = new float[randNum];

		if(m_bIsCreateLoop)
		{
			// After AddNewLine has run, the line's height comes from the last placed enemy
			// instead. For example, a last y of 3348 with degree 2 gives 3348 + 480 - 12 = 3816.
			// This needs m_tLastEnemyTransform to be set already.
			m_fCurrentLinePosition = m_tLastEnemyTransform.localPosition.y + degree * m_fLineDistance - 12.0f;
		}

		// X values fall in [-250, 250], and each later enemy in the line is redrawn until it lies
		// at least 70 units from every earlier one.
		for(int i = 0; i < randNum; i++)
		{
			if(i == 0)
			{
				randArray[i] = Random.Range(-250.0f, 250.0f);
			}
			if(i == 1)
			{
				do
				{
					randArray[i] = Random.Range(-250.0f, 250.0f);
				}
				while(randArray[i] > randArray[0] - 70.0f && randArray[i] < randArray[0] + 70.0f);
			}

			if(i == 2)
			{
				// The outer loop reruns the whole inner draw, so the value it keeps is at least 70
				// units from both earlier enemies.
				do
				{
					do
					{
						randArray[i] = Random.Range(-250.0f, 250.0f);
					}
					while(randArray[i] > randArray[0] - 70.0f && randArray[i] < randArray[0] + 70.0f);
				}
				while(randArray[i] > randArray[1] - 70.0f && randArray[i] < randArray[1] + 70.0f);
			}
			
			enemy = m_qEnemyFactoryQueue.Dequeue();
			enemy.localPosition = new Vector3(randArray[i], m_fCurrentLinePosition, -1.0f);			
			
			enemy.GetComponent<EnemyController>().SetEnemyDetectDegree(degree);
			// Records the enemy's index within its line, from 0 to 2.
			enemy.GetComponent<EnemyController>().m_iEnemyPositionType = i;
			enemy.GetComponent<EnemyController>().SetEnemyState(EnemyState.State_Ready);
			enemy.gameObject.SetActive(true);

			m_tLastEnemyTransform = enemy;
			
			m_iEnemyTotalCount++;
		}
	}
	
	private int RandomLineNum()
	{
		// The odds of larger lines go up as more enemies have been produced. For example, at a
		// count of 60 the result is one enemy 30% of the time, two enemies 60% of the time and
		// three enemies 10% of the time.
		if(m_iEnemyTotalCount < 20)
		{
			return GetRandomNumByRate(0.95f, 0.05f);
		}
		if(m_iEnemyTotalCount < 50)
		{
			return GetRandomNumByRate(0.6f, 0.4f);
		}
		if(m_iEnemyTotalCount < 100)
		{
			return GetRandomNumByRate(0.3f, 0.6f);
		}
		if(m_iEnemyTotalCount < 150)
		{
			return GetRandomNumByRate(0.2f, 0.5f);
		}
		if(m_iEnemyTotalCount < 200)
		{
			return GetRandomNumByRate(0.1f, 0.3f);
		}

		return GetRandomNumByRate(0.05f, 0.15f);	
	}
	
	/// <summary>
	/// The two rates are cumulative cut points on a draw from 0 to 1. Below a_rate the result is 1,
	/// below a_rate + b_rate it is 2, and otherwise it is 3.
	/// </summary>
	private int GetRandomNumByRate(float a_rate, float b_rate)
	{
		float rand = Random.Range(0.0f, 1.0f);						
		
		if(rand < a_rate)
		{
			return 1;
		}
		else if(rand < a_rate + b_rate)
		{
			return 2;
		}
		
		return 3;
	}	
	
	private void ProduceGhost(int deg)
	{
		Transform ghost = m_qGhostQueue.Dequeue();
		// The ghost is placed deg × 120 below the most recent enemy.
		ghost.localPosition = new Vector3(Random.Range(-250.0f, 250.0f), m_tLastEnemyTransform.localPosition.y - deg * 120.0f, -1.0f);
		// The start position is stored so that GhostController continues moving from this point.
		ghost.GetComponent<GhostController>().m_vGhostPosition = ghost.localPosition;			
		ghost.GetComponent<GhostController>().SetGhostState(GhostState.State_Ready);
		ghost.gameObject.SetActive(true);
	}
	
	public void AddNewLine()
	{		
		int deg = Random.Range(1, 3);

		// Every later ProduceEnemy call switches to positioning relative to the last enemy, until
		// InitEnemys clears this flag.
		m_bIsCreateLoop = true;

		float rand = Random.Range(0.0f, 1.0f);

		// A ghost is added with each new line about 5% of the time.
		if(rand < 0.05f)
		{
			ProduceGhost(deg);
		}

		ProduceEnemy(deg);
	}

	private void Update()
	{

	}
}
