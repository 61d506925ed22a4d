/*
 * A wall gun that fires after the player enters its trigger. Awake derives the firing direction
 * from the gun's rotation (0 left, 90 down, 180 right, 270 up) and counter-rotates the child.
 * After timeShoot seconds, Shoot spawns a bullet at poitShoot moving at speed, plays the shot
 * animation and sound, and destroys the bullet four seconds later.
 */
using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {
	public GameObject bullet;
	public Transform poitShoot;
	public LayerMask whatIsWall;
	Animator anim;
	public float speed;
	public float distance;
	public float timeShoot;
	Vector2 direction;
	public Transform child;
	public AudioClip clipShoot;
	PlayerMovement player;
	bool oneShoot;
	void Awake(){
		player=FindObjectOfType<PlayerMovement>();
		var rotation=Mathf.RoundToInt(transform.localEulerAngles.z);
		if(rotation==90){
			child.localEulerAngles = new Vector3(0, 0, 270);	
			direction=Vector2.down;
		}else if(rotation==-90 || rotation==270){ // - 270 độ
			direction=Vector2.up;
			child.localEulerAngles = new Vector3(0, 0, 90);
		}else if(rotation==-180 || rotation==180){
			direction=Vector2.right;
			child.localEulerAngles = new Vector3(0, 0, 180);
		}else{//0
			direction=Vector2.left;	
		}
	}
	void Start () {
		anim=GetComponent<Animator>();
	}
	
	void OnTriggerEnter2D(Collider2D target){
		if(target.tag =="Player"){
			// Each entry starts its own coroutine, so repeated entries fire several bullets.
			StartCoroutine(Shoot());
		}
	}
	
	IEnumerator Shoot(){
		yield return new WaitForSeconds(timeShoot);
		GameObject bullets=Instantiate(bullet,poitShoot.position,poitShoot.rotation);
		bullets.GetComponent<Rigidbody2D>().velocity=direction*speed;
		anim.Play(Animator.StringToHash("GunShoot"));
		if(CacheUtils.IsSoundAtive())
		player.audioSource.PlayOneShot(clipShoot);
		Destroy(bullets,4);
	}
}
