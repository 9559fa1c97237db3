/*
 * Keeps one persistent sound-effect player that plays short clips from the main camera's position.
 * Awake keeps the first copy, loads the button click clip from Resources and destroys any later
 * copy. Setup adds the AudioSource and applies the saved effect setting.
 */
using UnityEngine;

public class EffectMusicController : MonoBehaviour {
	private static EffectMusicController instance;
	
	private GameObject cameraTemp;
	
	private AudioSource audioSrc;
	
	private AudioClip buttonAudioClip;
			
	public static EffectMusicController Instance{
		get{
			if(instance == null){
				instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;
				if(instance == null){
					// AddComponent runs Awake at once, and since instance is still null then, the
					// new object becomes the kept instance.
					instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
				}	
			}
			
			return instance;
		}
	}
	
	
	void Awake(){
		cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);	
			
			// Only the surviving first instance loads this clip, and PlayButtonAudio plays it.
			buttonAudioClip = (AudioClip)Resources.Load("button_click");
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
			
			CheckSoundEffectState();
		}	
	}
	
	public void Play(AudioClip clip){
		if(camera == null){
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}
		
		gameObject.transform.position = cameraTemp.transform.position;
		// PlayOneShot lets effects overlap; each plays at audioSrc.volume, which is 0 while
		// effects are turned off.
		audioSrc.PlayOneShot(clip);
	}
	
	public void Stop(){
		audioSrc.Stop();
	}
	
	public void PlayButtonAudio(){
		if(camera == null){
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}
		
		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot(buttonAudioClip);
	}
	
	public void CheckSoundEffectState(){
		if(PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn ){
			audioSrc.volume = 0.5f;	
		}else{
			audioSrc.volume = 0;
		}
	}

	

	
}
