using UnityEngine;

public class BoomBoom : MonoBehaviour {
	public GameObject effBomm;
	// Use this for initialization
	void Start () {
		// With sound off, the child's AudioSource is disabled, so the explosion is silent.
		if(!CacheUtils.IsSoundAtive()){
			transform.GetChild(0).GetComponent<AudioSource>().enabled = false;	
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	void OnTriggerEnter2D(Collider2D target){
		//parical -lưa bomm nổ
		if(target.tag=="Player" || target.tag=="trap"){
			GetComponent<SpriteRenderer>().enabled=false;
			effBomm.SetActive(true);
			// The object stays alive 1.5 seconds after its sprite is hidden.
			Destroy(this.gameObject,1.5f);
		}
	}
}
