/*
 * Keeps one looping music player alive across scene loads. Instance finds or creates it, and Awake
 * keeps the first copy and destroys later ones. Play moves the player to the main camera, sets the
 * volume from the saved music setting and switches clips only when a different one is asked for.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	private static BackgroundMusicController instance;
	
	private AudioSource audioSrc;
	
	private float volume;
		
	public static BackgroundMusicController Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;
				if(instance == null){
					instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
				}	
			}
			
			return instance;
		}
	}
	
	
	void Awake(){
		Debug.Log("awake+++++++BackgroundMusicController");
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);	
		}else if(instance != this){
			Destroy(gameObject);
			return;
		}
		
		Setup();
	}
		
	void Setup(){
		if(audioSrc == null){
			audioSrc = gameObject.GetComponent<AudioSource>();		
		}
		
		if(audioSrc == null){
			audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			
			// Volume is applied only when the AudioSource is added here; an existing source keeps
			// its own settings.
			CheckBGMusicState();
		}	
	}
	
	public void Play(AudioClip clip){
		if(!audio.isPlaying){
			ChangePositionAndLoud();	
			audioSrc.clip = clip;
			audioSrc.Play();
		}else{
			ChangePositionAndLoud();
			if(audio.clip != clip){
				audioSrc.Stop();
				audioSrc.clip = clip;
				audioSrc.Play();
			}
		}
	}
	
	public void ChangePositionAndLoud(){
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = camera.transform.position;
		
		// With music off the volume is left alone, so the volume field keeps the last audible
		// level for turning music back on.
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn){
			if(Application.loadedLevelName == "GameScene"){
				audioSrc.volume = 0.4f;
			}else{
				audioSrc.volume = 0.4f;
			}
			
			volume = audioSrc.volume;
		}
	}
	
	public void ChangePosition(){
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = camera.transform.position;
	}
	
	public void CheckBGMusicState(){
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn){			
			// The volume field stays 0 until ChangePositionAndLoud records one, so turning music
			// on before any Play gives 0.3.
			if(volume == 0){
				audioSrc.volume = 0.3f;
			}else{
				audioSrc.volume = volume;					
			}
			
				
		}else{
			audioSrc.volume = 0;
		}
	}
}
