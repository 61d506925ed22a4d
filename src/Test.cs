using UnityEngine;


/// <summary>
/// Unity does not call the OnTouch methods itself; they run only when sent by name.
/// </summary>
public class Test : MonoBehaviour {
	// Use this for initialization
	void Start () {	
	}
	
	void OnTouchDown () {
		GetComponent<SpriteRenderer>().color = new Color(2, 3, 4);	
	}
 
	void OnTouchUp () {
		GetComponent<SpriteRenderer>().color = new Color(22, 32, 42);	
	}
    void OnTouchStay () {
 		GetComponent<SpriteRenderer>().color = new Color(20, 30, 40);
	}
 
	void OnTouchExit () {
 	   GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
	}
}
