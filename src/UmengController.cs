using UnityEngine;

public class UmengController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		string umengkey = null;
		string caharid = "YOUR_UMENG_APP_KEY";
		umengkey="androidmarket"; 
		// Analytics start with the app key first and the fixed "androidmarket" channel second.
		Umeng.Analytics.StartWithAppKeyAndChannelId(caharid,umengkey);
		Umeng.GA.StartLevel("Game");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
