/*
 * On player contact, hides and disables the linked gun's sprite and collider, shows the hit
 * particles and removes this object.
 */
using UnityEngine;

public class AtkGun : MonoBehaviour {
	public GameObject atkgun;
	public GameObject particalHit;
	public Gun gun;
	void OnTriggerEnter2D(Collider2D target){
		if(target.tag == "Player"){
			gun.GetComponent<SpriteRenderer>().enabled=false;
			gun.GetComponent<BoxCollider2D>().enabled=false;
			particalHit.SetActive(true);
			Destroy(this.gameObject);
		}
	}
}
