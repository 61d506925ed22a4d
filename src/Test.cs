/*
 * Tints the sprite one of four near-black colours as OnTouchDown, OnTouchStay, OnTouchUp or
 * OnTouchExit is called.
 */
using UnityEngine;


public class Test : MonoBehaviour {
	// Use this for initialization
	void Start () {	
	}
	
	void OnTouchDown () {
		GetComponent<SpriteRenderer>().color = new Color(2/255f, 3/255f, 4/255f);	
	}
 
	void OnTouchUp () {
		GetComponent<SpriteRenderer>().color = new Color(22/255f, 32/255f, 42/255f);	
	}
    void OnTouchStay () {
 		GetComponent<SpriteRenderer>().color = new Color(20/255f, 30/255f, 40/255f);
	}
 
	void OnTouchExit () {
 	   GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
	}
}
