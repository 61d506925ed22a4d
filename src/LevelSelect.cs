using UnityEngine;

public class LevelSelect : MonoBehaviour {
	// The level that the select scene shows as being played.
	public static int levelPlaying;
}
