using UnityEngine;

public class BorderController : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Touching a border kills the hero.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Hero"){
			HeroController.Instance.PlayHeroDeath2();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
