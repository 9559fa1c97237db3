using UnityEngine;

public class TouchLayerController : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
	}

    //鼠标／手指点下游戏界面 GameObject上需要添加collider代码才会执行
    void OnMouseDown()
    {
        Debug.Log("Tap Screen");
        // Fires on every press of the collider; game state is not checked here.
        GameSceneController.Instance.TapScreen();
    }
	
	//每帧执行
	void Update () 
    {
	}
}
