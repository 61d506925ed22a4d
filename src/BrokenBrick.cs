/*
 * A brick that breaks under the player once it is flagged. Setting WillBreak while the player is
 * inside starts the break at once; otherwise the next player entry does. Breaking plays the cut
 * animation, waits 0.2 s of real time, disables the collider and destroys the object a second
 * later.
 */
using UnityEngine;
using System.Collections;

public class BrokenBrick : MonoBehaviour {

	Animator anim;
	bool willBreak;
	bool collided;
	public float zoneSearchRadius = 1;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		}
		
		public bool WillBreak{
			set{
				willBreak = value;
				if(collided)
					StartCoroutine(DestroyObject());
			}
		}
		
	void OnTriggerEnter2D (Collider2D target) {
		if(target.tag == "Player"){
			collided = true;			
		}
		if (target.tag == "Player" && willBreak){
			willBreak = false;
			StartCoroutine(DestroyObject());
		}
	}
	
	void OnTriggerExit2D(Collider2D target){
		if(target.tag == "Player"){
			collided = false;
		}
	}
	
	IEnumerator DestroyObject(){
		anim.Play(Animator.StringToHash("BoxBrickCut"));
		yield return new WaitForSecondsRealtime(0.2f);
		
		GetComponent<BoxCollider2D>().enabled = false;
		Destroy(gameObject, 1);
	}
}
