using UnityEngine;

public class UmengController : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Analytics start with the app key first and the fixed "androidmarket" channel second.
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY","androidmarket");
		Umeng.GA.StartLevel("Game");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
