using UnityEngine;

public class RankWebview : MonoBehaviour {
	public void LoadWeb(string url){
		Application.OpenURL(url);
	}
}
