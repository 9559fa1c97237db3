/*
 * Runs the title screen. While it is active it registers six button handlers: start, rank, sound,
 * share, help and feedback. Starting a game activates or restarts the game scene, deactivates the
 * title and switches the music. Start plays the title music, shows the best score and caches the
 * Android current activity that ShowFeedback calls into. Update quits on Android back or home
 * presses while the title scene is visible.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class TitleSceneController : MonoBehaviour
{
   //单例
    public static TitleSceneController instance;
    //帮助层
    public Transform m_tHelpLayerTransform;
    public Transform m_tTitleLayerTransform;
    //开始按钮
    public tk2dUIItem m_StartButton;
    //排行按钮
    public tk2dUIItem m_RankButton;
    //声音按钮
    public tk2dUIItem m_SoundButton;
    //声音按钮节点
    public Transform m_tSoundTransform;
    //分享按钮
    public tk2dUIItem m_ShareButton;
    //帮助按钮
    public tk2dUIItem m_HelpButton;
    //标题曲
    public AudioClip m_TitleBackMusic;
    //游戏主体曲
    public AudioClip m_GameMusic;
    //最高分
    public tk2dTextMesh m_BestText;
    //意见反馈按钮
    public tk2dUIItem m_FeedbackButton;
    /// <summary>
    /// Both are filled in Start; ShowFeedback calls a Java method named ShowFeedback on the
    /// activity object held in jo.
    /// </summary>
    AndroidJavaClass jc;
    AndroidJavaObject jo;
    /// <summary>
    /// Gets the instance 用于全局访问
    /// </summary>
    /// <value>The instance.</value>
    public static TitleSceneController Instance
    {
        get
        {
            if (instance == null)
            {
                // Find only sees active objects, so the first access must happen while TitleScene
                // is active; the cached reference still works after it is deactivated.
                instance = GameObject.Find("TitleScene").GetComponent<TitleSceneController>();
            }
            return instance;
        }
    }

    //注册按钮事件
    void OnEnable()
    {
        m_StartButton.OnClick += StartGame;
        m_RankButton.OnClick += RankGame;
        m_SoundButton.OnClick += SoundSwitch;
        m_ShareButton.OnClick += ShowShare;
        m_HelpButton.OnClick += ShowHelp;
        m_FeedbackButton.OnClick += ShowFeedback;
    }

    //销毁按钮事件
    void OnDisable()
    {
        m_StartButton.OnClick -= StartGame;
        m_RankButton.OnClick -= RankGame;
        m_SoundButton.OnClick -= SoundSwitch;
        m_ShareButton.OnClick -= ShowShare;
        m_HelpButton.OnClick -= ShowHelp;
        m_FeedbackButton.OnClick -= ShowFeedback;
    }

    //开始游戏
    void StartGame()
    {
        EffectMusicController.Instance.PlayButtonAudio();

        // An already active game scene gets no new activation event, so it must be restarted
        // explicitly.
        if (AppController.Instance.m_tGameScene.gameObject.activeSelf)
        {
            GameSceneController.Instance.GameRestart();
        }
        else
        {
            //如果游戏组件没有被激活时则激活游戏脚本，从而执行新开游戏逻辑
            AppController.Instance.m_tGameScene.gameObject.SetActive(true);
        }
        //Scene切换
        gameObject.SetActive(false);

        //背景音乐切换
        BackgroundMusicController.Instance.Play(m_GameMusic);
    }

    void ShowFeedback()
    {
         EffectMusicController.Instance.PlayButtonAudio();
         jo.Call("ShowFeedback");
    }

    //游戏排行榜
    void RankGame()
    {
        EffectMusicController.Instance.PlayButtonAudio();
    }

    //切换声音是否开启功能
    void SoundSwitch()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        // Both settings are flipped, so they stay in step only if they started equal; the speaker
        // icon in CheckSound reflects only the background music state.
        PlayerPrefsController.Instance.ChangeBgMusicState();
        PlayerPrefsController.Instance.ChangeSoundEffectState();
        CheckSound();
    }

    //帮助触发
    void ShowHelp()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        m_tTitleLayerTransform.gameObject.SetActive(false);
        m_tHelpLayerTransform.gameObject.SetActive(true);
    }

    //点击帮助之后触发
    public void ShowTitle()
    {
        m_tHelpLayerTransform.gameObject.SetActive(false);
        m_tTitleLayerTransform.gameObject.SetActive(true);      
    }

    void ShowShare()
    {
        EffectMusicController.Instance.PlayButtonAudio();
        StartCoroutine(ShareContentFromAndroid());
    }

    IEnumerator ShareContentFromAndroid()
    {
        // On Android, StreamingAssets sits inside the APK and can only be read through WWW, so the
        // image is copied to a real file under persistentDataPath. Each share overwrites that
        // file.
        string imagePath = Application.persistentDataPath;
        imagePath += "/shareImage.png";
        WWW www = new WWW(Application.streamingAssetsPath + "/shareImage.png");
		// Waits for the load to finish before the texture is read.
		yield return www;


        byte[] imagebytes = www.texture.EncodeToPNG();
        File.WriteAllBytes(imagePath, imagebytes);

        ShareController.Instance.ShareContent("#全民足球#踢自己的球，让别人无球可踢！快来挑战你的极限！", imagePath);
    }

    //检测音效的开关
    void CheckSound()
    {
        if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOff)
        {
            m_tSoundTransform.GetComponent<tk2dSlicedSprite>().SetSprite("title_icon_speaker_off");
        }
        else
        {
            m_tSoundTransform.GetComponent<tk2dSlicedSprite>().SetSprite("title_icon_speaker_on");
        }
    }
    
	// Use this for initialization
	void Start () 
    {
        // The help layer starts hidden so the title layer shows first.
        m_tHelpLayerTransform.gameObject.SetActive(false);
        //播放标题背景音乐
        BackgroundMusicController.Instance.Play(m_TitleBackMusic);
        //更新最佳成绩
        UpdateBestNum();

          jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
          jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void UpdateBestNum()
    {
        // GetInt returns 0 when no HighScore key exists yet. BackTitle calls this method too, so
        // the text reflects the latest game.
        m_BestText.text = "Best: " + PlayerPrefs.GetInt("HighScore", 0) + "人";
    }
	
	//每帧执行
	void Update () 
    {
        // On Android, Escape is the back key. Quitting happens only while the title scene is
        // active; during a game these keys do nothing here.
        if (Application.platform == RuntimePlatform.Android)
        { 
             if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) 
             { 
                    if (AppController.Instance.m_tTitleScene.gameObject.activeSelf)
                    {
                        Application.Quit();
                    }
             } 
        }
	}
}
