using UnityEngine;

public class AdaptPositionController : MonoBehaviour {
	public AdaptDirection m_direction;
	
	// Use this for initialization
	void Start () {
		// Vertical offset, in 640-wide design units, between the real screen and a 640x960 layout.
		// A 640x1136 screen gives (1136 - 960) * 0.5 = 88.
		float fHeightOffset = (Screen.height * (640f / Screen.width)- 960f) * 0.5f;
		// Moves the object toward the top edge for Adapt_UP and toward the bottom edge for any
		// other direction.
		transform.localPosition += new Vector3(0, fHeightOffset, 0) * CheckDirection();	
	}
	
	private int CheckDirection(){
		if(m_direction == AdaptDirection.Adapt_UP){
			return 1;			
		}else{
			return -1;
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
