/*
 * Tracks which scene root is shown: Start makes the title root current, and RunWithScene hides the
 * current root before showing and recording the requested one.
 */
using UnityEngine;

public class AppController : MonoBehaviour {
	public static AppController instance;
	
	public Transform m_tTitleScene;
	public Transform m_tGameScene;
	
	private Transform m_tCurrentRunScene;
	
	public static AppController Instance{
		get{
			if(instance == null){
				// Needs an object named tk2dCamera carrying this component.
				instance = GameObject.Find("tk2dCamera").GetComponent<AppController>();
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		m_tCurrentRunScene = m_tTitleScene;
	}

	public void RunWithScene(Transform scene){
		if(m_tCurrentRunScene.gameObject.activeSelf){
			m_tCurrentRunScene.gameObject.SetActive(false);	
		}
		
		scene.gameObject.SetActive(true);
		
		m_tCurrentRunScene = scene;
	}
		
		
		
	// Update is called once per frame
	void Update () {
	
	}
}
