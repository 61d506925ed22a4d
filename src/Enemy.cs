/*
 * A patrolling enemy moved by PathMovement at a random speed, switching between moving and idling
 * every two seconds. It stops its path when a Player-tagged collider on the wall mask lies ahead.
 * It dies when no wall lies 0.7 units below it, or when it is hit by the player, a trap or a bomb.
 * Death runs Delay, which pays 300 coins unless skipped and reports the kill to
 * GameController.SumEnemy.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour {
	public GameObject point;
	Animator anim;
	Rigidbody2D body;
	public LayerMask whatIsWall;
	public AudioClip enemyClip;
	bool death;
	Vector2 direct;
	public float distance=1;
	GameController controller;
	PathMovement pathMovement;
	bool _isIdle;

	// Use this for initialization
	void Start () {
		controller=GameObject.FindGameObjectWithTag("controller").GetComponent<GameController>();
		body=GetComponent<Rigidbody2D>();
		anim=GetComponent<Animator>();
		pathMovement=GetComponent<PathMovement>();

		// Integer Range(0,3) returns 0, 1 or 2, so the speed is 0.4, 0.5 or 0.6.
		int randSpeed=Random.Range(0,3);
		pathMovement.Speed=0.4f+randSpeed/10f;
		Move();
		StartCoroutine(CheckAnimation());
		int sort=Random.Range(1,100);
		GetComponent<SpriteRenderer>().sortingOrder=sort;
	}

	IEnumerator CheckAnimation(){
		if(death){
			yield break;
		}
		yield return new WaitForSeconds(2);
		bool isMove = Random.value>0.5f;
		// An idle enemy always resumes moving on the next tick; a moving one idles with roughly
		// even odds.
		if(isMove || _isIdle)
			Move();
		else
			Idle();
		StartCoroutine(CheckAnimation());
	}

	void Idle(){
		if(death){return;}
		_isIdle=true;
		pathMovement.enabled=false;
		anim.Play("Idle");
	}
	void Move(){
		if(death){return;}
		_isIdle=false;
		pathMovement.enabled=true;
		anim.Play("Move");
	}

	void Update () {
		if(death)
			return;
		RaycastHit2D hitFalse =Physics2D.Raycast(transform.position,Vector2.down,0.7f,whatIsWall);
		Debug.DrawRay(transform.position,Vector2.down*0.7f,Color.red);
		if(hitFalse.collider==null){
			death=true;
			StartCoroutine(Delay());
		}
		
		// tính hướng
		if(transform.localScale.x<0){
			direct=Vector2.right;
		}else{
			direct=Vector2.left;
		}
		//raycast2D phát hiện  player
		RaycastHit2D hit =Physics2D.Raycast(transform.position,direct,distance,whatIsWall);
		Debug.DrawRay(transform.position,direct*distance,Color.red);
		//nếu phát hiện player
		if(hit.collider!=null){
			// This only turns PathMovement off, so the next CheckAnimation tick may turn it back
			// on through Move. The Player must be on a layer in whatIsWall for the ray to see it.
			if(hit.collider.tag=="Player"){
				//enemy đứng
				pathMovement.enabled=false;
			}
		}
	}
	void OnTriggerEnter2D(Collider2D target){
		if(target.tag=="Player" || target.tag=="trap" || target.tag=="bom"){
			death=true;
			StartCoroutine(Delay());
		}
	}

	// xóa hiện thi 
	IEnumerator Delay(bool skip=false){
		// Turning the collider off first stops further triggers from starting the death again.
		GetComponent<BoxCollider2D>().enabled=false;
		
		if(CacheUtils.IsSoundAtive())
		GameObject.FindObjectOfType<PlayerMovement>().audioSource.PlayOneShot(enemyClip);
		
		body.velocity=new Vector2(2f,3f)*0.5f;
		body.gravityScale=3f;
		Instantiate(point,transform.position,transform.rotation);
		anim.Play("Die");
		pathMovement.enabled=false;
		GetComponent<SpriteRenderer>().sortingOrder=100;
		yield return new WaitForSeconds(1f);
		body.bodyType=RigidbodyType2D.Dynamic;
		pathMovement.enabled=false;
		enabled=false;
		// skip is true when GameController skips the level, so those kills pay no coins.
		if(!skip){
			GameController.SumScore(300);
		}
		controller.SumEnemy(1);
		Destroy(this.gameObject,1f);

		yield return new WaitForSeconds(0.5f);
	}

	public void DelayTimeDie(bool skip){
		death=true;
		StartCoroutine(Delay(skip));
	}

}
