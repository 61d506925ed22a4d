/*
 * A one-way block. Each frame it compares its position with the player's along the axis its
 * rotation gives, and uses the Default layer when the player is on one side and the block layer on
 * the other. Awake counter-rotates the first child so the child stays upright.
 */
using UnityEngine;

public class CamparingPosision : MonoBehaviour {
	Transform character;
	bool isBrickUp=false;
	bool isBrickDown=false;
	bool isBrickLeft=false;
	bool isBrickRight=false;
	int throwLayer,blockLayer;
	
	void Awake(){
		throwLayer=LayerMask.NameToLayer("Default");
		blockLayer=LayerMask.NameToLayer("block");
		// The child's local angle offsets the parent's rotation: parent 90 plus child 270 gives
		// 360, so the child ends at world rotation 0. The pairs 270+90 and 180+180 do the same.
		var rotation=Mathf.RoundToInt(transform.localEulerAngles.z);	
		if(rotation==90){
			transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 270);
		}else if(rotation==-90 || rotation==270){
			transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
		}else if(rotation==-180 || rotation==180){
			transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 180);
		}
	}
	void Start(){
		character=FindObjectOfType<PlayerMovement>().transform;
	}
	void Update () {
		
		// Only rounded angles of 0, 90, 180 or 270 change the layer; any other angle leaves the
		// layer as it was last set.
		var rotation=Mathf.RoundToInt(transform.localEulerAngles.z);
		
		if(rotation==-90 || rotation==270){
			if(transform.position.x<character.position.x){
				gameObject.layer=throwLayer;
			}else{
				gameObject.layer=blockLayer;
			}
		}
		else if(rotation==90){
			if(transform.position.x>character.position.x){
				gameObject.layer=throwLayer;
			}else{
				gameObject.layer=blockLayer;
			}
		}
		else if(rotation==180){
			if(transform.position.y>character.position.y){
				gameObject.layer=throwLayer;
			}else{
				gameObject.layer=blockLayer;
			}
		}
		else if(rotation==0){
			// At rotation 0 the block uses the Default layer while it is below the player (block y
			// 2 < player y 3), and the block layer otherwise.
			if(transform.position.y<character.position.y){
				gameObject.layer=throwLayer;
			}else{
				gameObject.layer=blockLayer;
			}
		}
	}
	
	void OnTriggerEnter2D(Collider2D target){
		if(target.tag=="Player"){
		}
	}
}
