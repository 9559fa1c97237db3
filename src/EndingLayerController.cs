/*
 * Runs the end-of-game panel. ShowEndingLayer reveals it, ranks the run's crossed-enemy count
 * against the three saved best scores, writes the new top three to PlayerPrefs and shows them. Its
 * buttons either return to the title scene or restart through GameSceneController. InitEndingLayer
 * puts the panel back above the screen, hidden, with the new-record effects off, ready for the
 * next slide-in.
 */
using UnityEngine;
using System.Collections;

public class EndingLayerController : MonoBehaviour {
	public tk2dUIItem m_sReturnTitleButton;
	
	public tk2dUIItem m_sRestartGameButton;
	
	public tk2dTextMesh m_tCurrentTextMesh;	
	public tk2dTextMesh m_tTop1TextMesh;
	public tk2dTextMesh m_tTop2TextMesh;
	public tk2dTextMesh m_tTop3TextMesh;
	
	private int m_iCurrentScore;
	
	public Transform m_tNewRecordSpriteTransform;
	public Transform m_tNewRecordParticleTransform;
		
	/// <summary>
	/// Handlers are attached here and detached in OnDisable, so a hidden panel gets no button
	/// clicks.
	/// </summary>
	void OnEnable(){
		m_sReturnTitleButton.OnClick += ReturnTitle;
		
		m_sRestartGameButton.OnClick += RestartGame;
	}
	
	void OnDisable(){
		m_sReturnTitleButton.OnClick -= ReturnTitle;
		
		m_sRestartGameButton.OnClick -= RestartGame;
	}
		
	private void ReturnTitle(){
		EffectMusicController.Instance.PlayButtonAudio();
		
		if(m_tNewRecordParticleTransform.gameObject.activeSelf && m_tNewRecordParticleTransform.particleSystem.isPlaying){
			m_tNewRecordParticleTransform.particleSystem.Stop();
		}
		
		GameSceneController.Instance.SetGameState(GameState.State_Null);
		
		AppController.Instance.m_tTitleScene.gameObject.SetActive(true);
		
		BackgroundMusicController.Instance.Play(TitleSceneController.Instance.m_TitleBackMusic);
		
		TitleSceneController.Instance.UpdateBestNum();
	}
	
	private void RestartGame(){
		Umeng.Analytics.Event("event_fail_count",string.Empty+m_iCurrentScore);
		
		EffectMusicController.Instance.PlayButtonAudio();
		
		GameSceneController.Instance.GameRestart();
	}
	
	/// <summary>
	/// Runs as a coroutine; after InitEndingLayer the panel slides down 1248 units over one second,
	/// from y 1248 to 0.
	/// </summary>
	public IEnumerator ShowEndingLayer(){
		gameObject.SetActive(true);
		
		yield return new WaitForSeconds(1);
		
		CalculatorScore();
		
		iTween.MoveBy(gameObject,new Vector3(0,-1248f,0),1);
	}
	
	private void CalculatorScore(){
		m_iCurrentScore = GameSceneController.Instance.m_iCrossEnemyCount;
		
		int HighScore = PlayerPrefs.GetInt("HighScore",0);
		int secondScore = PlayerPrefs.GetInt("SecondScore",0);
		int thirdScore = PlayerPrefs.GetInt("ThirdScore",0);
		
		// The current score is ranked with the three saved ones and only the top three are kept:
		// for saved 50, 30, 10 and a score of 40 the stored list becomes 50, 40, 30.
		int[] ranks = SortRanks(new int[4]{HighScore,secondScore,thirdScore,m_iCurrentScore});
		
		// A tie with the best score shows no new-record effect.
		if(m_iCurrentScore > HighScore){
			ShowNewRecord();
		}
		
		Debug.Log("1 : "+ranks[0]);
		Debug.Log("2 : "+ranks[1]);
		Debug.Log("3 : "+ranks[2]);
		
		PlayerPrefs.SetInt("HighScore",ranks[0]);
		PlayerPrefs.SetInt("SecondScore",ranks[1]);
		PlayerPrefs.SetInt("ThirdScore",ranks[2]);
		
		ShowScore(ranks);
	}
	
	private void ShowNewRecord(){
		m_tNewRecordSpriteTransform.gameObject.SetActive(true);
		m_tNewRecordParticleTransform.gameObject.SetActive(true);
		
		m_tNewRecordParticleTransform.particleSystem.Play(true);
	}
	
	private void ShowScore(int[] ranks){
		m_tCurrentTextMesh.GetComponent<tk2dTextMesh>().text = string.Empty+m_iCurrentScore+" 人";
		m_tTop1TextMesh.GetComponent<tk2dTextMesh>().text = string.Empty+ranks[0]+" 人";
		m_tTop2TextMesh.GetComponent<tk2dTextMesh>().text = string.Empty+ranks[1]+" 人";
		m_tTop3TextMesh.GetComponent<tk2dTextMesh>().text = string.Empty+ranks[2]+" 人";
	}
	
	
	/// <summary>
	/// Sorts descending in place by swapping whenever a later entry is larger, and returns the same
	/// array.
	/// </summary>
	private int[] SortRanks(int[] ranks){
		for(int i = 0; i < ranks.Length; i++){
			for(int j = i+1; j < ranks.Length; j++){
				if(ranks[i] < ranks[j]){
					int iTemp = ranks[i];
					ranks[i] = ranks[j];
					ranks[j] = iTemp;
				}
			}
		}
		return ranks;
	}
	
	public void InitEndingLayer(){
		transform.localPosition = new Vector3(0,1248f,-3);
		
		gameObject.SetActive(false);
		
		m_tNewRecordSpriteTransform.gameObject.SetActive(false);
		m_tNewRecordParticleTransform.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Application.platform == RuntimePlatform.Android){
			// On Android, Escape or Home returns to the title unless the title scene is already
			// active.
			if(Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Home))){
				if(!AppController.Instance.m_tTitleScene.gameObject.activeSelf){
					ReturnTitle();
				}
			}
		}
		
		
	}
}
