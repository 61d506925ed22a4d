using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	// The player's own AudioSource, through which enemies, guns and the pause play their clips.
	[HideInInspector]
	public AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
	}
}
