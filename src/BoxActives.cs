/*
 * The box starts as a solid collider. ActiveBox, called by GameController once enough enemies are
 * counted, turns it into a layer-0 trigger and plays its effects.
 */
using UnityEngine;

public class BoxActives : MonoBehaviour {
	Animator anim;
	int enemy;
	int enmyNeed;
	int curren;
	public GameObject partical;

	void Awake(){
		anim=GetComponent<Animator>();
		GetComponent<BoxCollider2D>().isTrigger=false;

	}

	public void ActiveBox(){
		gameObject.layer=0;
		gameObject.GetComponent<BoxCollider2D>().isTrigger=true;
		partical.SetActive(true);
		anim.Play(Animator.StringToHash("BoxActiveKey"));
	}
}
