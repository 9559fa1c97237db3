/*
 * Picks the auto-scale mode of the tk2d camera's first resolution override once, in Awake. It
 * compares pixelWidth/pixelHeight with 0.6666667 on a portrait screen or with 1.5 on a landscape
 * one, and fits height when the ratio reaches the threshold and width otherwise.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public static CameraController instance;
	
	private tk2dCamera mainCamera;

	
	// Use this for initialization
	void Awake () {
		mainCamera = gameObject.GetComponent<tk2dCamera>();

		
		if(Screen.width < Screen.height){
			if(camera.pixelWidth/camera.pixelHeight >= 0.6666667f){
				mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;	
			}else{
				mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
			}
		}else{
			if(camera.pixelWidth/camera.pixelHeight >= 1.5f){
				mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;	
			}else{
				mainCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
			}			
		}
	}
	
	// Use this for initialization
	void Start () {
			
	
	}

	// Update is called once per frame
	void Update () {
	

				
	}

}
