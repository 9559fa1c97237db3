using UnityEngine;

public class TitleHelpController : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
	}

    //鼠标／手指点下游戏界面 GameObject上需要添加collider代码才会执行
    void OnMouseDown()
    {
        // Any tap on the help layer returns to the title layer.
        TitleSceneController.Instance.ShowTitle();
    }
	
	//每帧执行
	void Update () 
    {
	}
}
