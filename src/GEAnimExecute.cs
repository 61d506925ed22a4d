using UnityEngine;

/// <summary>
/// The pause panel's show and hide. Each finishes at once and calls its action, so they also
/// finish while Time.timeScale is 0.
/// </summary>
public class GEAnimExecute : MonoBehaviour {
	public void Show(System.Action onDone){
		onDone();
	}
	public void Hide(System.Action onDone){
		onDone();
	}
}
