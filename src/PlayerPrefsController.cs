/*
 * Holds the saved music, sound-effect and review settings in memory and loads them from
 * PlayerPrefs on first use of Instance. Each change method updates its field and writes it back;
 * for the audio settings it also tells the matching player to apply the change.
 */
using UnityEngine;

public class PlayerPrefsController{
	
	public AudioState bgMusicState;
	
	public AudioState soundEffectState;
	
	public ReviewState reviewState;
	
	private static PlayerPrefsController instance;
	
	private const string Game_BGMusicState = "Game_BGMusicState";
	
	private const string Game_SoundEffectState = "Game_SoundEffectState";
	
	private const string Game_ReviewState = "Game_ReviewState";
	
	public static PlayerPrefsController Instance{
		get{
			if(instance == null){
				instance = new PlayerPrefsController();
				instance.GetAllPrefs();
			}
			return instance;
		}
	}
	
	private void GetAllPrefs(){
		// A missing key gets its default written back, so later reads find it stored; music and
		// effects default to on, review to Off.
		if(PlayerPrefs.HasKey(Game_BGMusicState)){
			bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
		}else{
			bgMusicState = AudioState.turnOn;
			
			PlayerPrefs.SetInt(Game_BGMusicState,(int)bgMusicState);
		}
		
		if(PlayerPrefs.HasKey(Game_SoundEffectState)){
			soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);	
		}else{
			soundEffectState = AudioState.turnOn;
			
			PlayerPrefs.SetInt(Game_SoundEffectState,(int)soundEffectState);
		}
		
		if(PlayerPrefs.HasKey(Game_ReviewState)){
			reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
		}else{
			reviewState = ReviewState.Off;
			
			PlayerPrefs.SetInt(Game_ReviewState,(int)reviewState);
		}
		
	}
	
	
	public void ChangeBgMusicState(){
		if(bgMusicState == AudioState.turnOn){
			bgMusicState = AudioState.turnOff;
		}else{
			bgMusicState = AudioState.turnOn;
		}
		
		PlayerPrefs.SetInt(Game_BGMusicState,(int)bgMusicState);
			
		// Instance creates the music player if none exists, so the new setting applies even before
		// any music has played.
		BackgroundMusicController.Instance.CheckBGMusicState();
	}
	
	public void ChangeSoundEffectState(){
		if(soundEffectState == AudioState.turnOn){
			soundEffectState = AudioState.turnOff;	
		}else{
			soundEffectState = AudioState.turnOn;
		}
		
		Debug.Log(soundEffectState);
		PlayerPrefs.SetInt(Game_SoundEffectState,(int)soundEffectState);

		EffectMusicController.Instance.CheckSoundEffectState();
	}
		
	/// <summary>
	/// One-way: once On, further calls change nothing.
	/// </summary>
	public void ChangeReviewState(){
		if(reviewState == ReviewState.Off ){
			reviewState = ReviewState.On;
						
			PlayerPrefs.SetInt(Game_ReviewState,(int)reviewState);
		}
	}
	
}
