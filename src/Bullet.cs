/*
 * Destroys the bullet when it touches the player or any object tagged Destroy.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D target){
		if(target.tag=="Player" ||target.tag=="Destroy"){
			Destroy(this.gameObject);
		}
	}
}
