/*
 * Wires the pause layer's Resume and Title buttons. Resume hides the layer and resumes the game.
 * Title sets the game state to State_Null, shows the title scene, plays title music and refreshes
 * the best score. The handlers are attached only while this object is active.
 */
using UnityEngine;

public class PauseLayerController : MonoBehaviour
{
    //pause节点
    public tk2dUIItem m_sResumeButton;
    public tk2dUIItem m_sTitleButton;

    //注册pause节点事件
    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps exactly one handler per button
        // across repeated show and hide cycles.
        m_sResumeButton.OnClick += ResumeGame;
        m_sTitleButton.OnClick += BackTitle;
    }

    //销毁pause节点事件
    void OnDisable()
    {
        m_sResumeButton.OnClick -= ResumeGame;
        m_sTitleButton.OnClick -= BackTitle;
    }

    //游戏继续
    void ResumeGame()
    {
        // Hiding first fires OnDisable, so the handlers are detached before the game resumes.
        HidePauseLayer();
        GameSceneController.Instance.GameResume();
    }

    //返回标题场景
    void BackTitle()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        GameSceneController.Instance.SetGameState(GameState.State_Null);
        // Activating the title scene fires its OnEnable, which registers the title buttons again.
        AppController.Instance.m_tTitleScene.gameObject.SetActive(true);
        
        BackgroundMusicController.Instance.Play(TitleSceneController.Instance.m_TitleBackMusic);
        TitleSceneController.Instance.UpdateBestNum();
    }

    //显示pauselayer
    public void ShowPauseLayer()
    {
        gameObject.SetActive(true);
    }

    //隐藏pauselayer
    public void HidePauseLayer()
    {
        gameObject.SetActive(false);
    }

	// Use this for initialization
    //MonoBehaviour
	void Start () 
    {
	    
	}
	
	//每帧执行
	void Update () 
    {
	    	
	}
}
