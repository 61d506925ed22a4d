/*
 * Switches a chain of bricks on and off. An auto-start brick shows itself and plays its on
 * animation. After timer seconds it plays its off animation and calls OnBrick on each brick in
 * nextActives, and each of those repeats the same cycle. Bricks that do not auto-start stay
 * hidden, with animator and collider off, until a previous brick calls OnBrick.
 */
using UnityEngine;
using System.Collections;

public class BrickOnOff : MonoBehaviour {

	Animator anim;
	public float timer;
	public BrickOnOff[] nextActives;
	public bool AutoStart;
	PlayerMovement player;
	int defaultLayer;
	// Use this for initialization
	void Start () {
		defaultLayer=gameObject.layer;
		anim=GetComponent<Animator>();
		player=FindObjectOfType<PlayerMovement>();
		if(AutoStart){
			OnBrick();
			GetComponent<SpriteRenderer>().enabled=true;
		}else{
			anim.enabled=false;
			GetComponent<SpriteRenderer>().enabled=false;
			GetComponent<BoxCollider2D>().enabled=false;
		}
	}
	void Update(){
		// The positions are compared with exact Vector3 equality, so the layer becomes Default
		// only while the player sits precisely on this brick's position.
		if(player.transform.position==transform.position){
			gameObject.layer=LayerMask.NameToLayer("Default");
		}else{
			gameObject.layer=defaultLayer;
		}
	}
	IEnumerator TimerDisnabledBricks(){
		yield return new WaitForSeconds(timer);
		anim.Play(Animator.StringToHash("BrickOff"));
		foreach(BrickOnOff brick in nextActives){
			brick.OnBrick();
		}
	}
	void OnBrick(){
		GetComponent<SpriteRenderer>().enabled=true;
		anim.enabled=true;
		anim.Play(Animator.StringToHash("BrickOnOff"));
		StartCoroutine(TimerDisnabledBricks());

	}
}
