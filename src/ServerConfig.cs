using UnityEngine;

/// <summary>
/// Settings fed by the server into PlayerPrefs, like the ones GameController reads there.
/// </summary>
public static class ServerConfig {
	// Ad actions fire only above this level.
	public static int LevelAds(){
		return PlayerPrefs.GetInt("LEVEL_ADS", 5);
	}
}
