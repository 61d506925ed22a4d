using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFade : MonoBehaviour {
	public void FadeTo(string sceneName){
		SceneManager.LoadScene(sceneName);
	}
}
