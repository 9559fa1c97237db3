using UnityEngine;

/// <summary>
/// Plain, non-Unity singleton that hands shared content to the phone's current activity.
/// </summary>
public class ShareController{
	
	private static ShareController instance;
	
	public static ShareController Instance{
		get{
			if(instance == null){
				instance = new ShareController();
			}
			return instance;
		}
	}
	
	public void ShareContent(string text, string imagePath){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("ShareContent", text, imagePath);
	}
}
