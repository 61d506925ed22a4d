using UnityEngine;

/// <summary>
/// The game's saved settings and progress, kept in PlayerPrefs. Sound and music are on until set
/// off; swipe control is off until set on.
/// </summary>
public static class CacheUtils {
	public static bool IsSoundAtive(){
		return PlayerPrefs.GetInt("SOUND", 1) == 1;
	}
	public static void SetSoundAtive(bool isActive){
		PlayerPrefs.SetInt("SOUND", isActive ? 1 : 0);
	}
	public static bool IsMusicAtive(){
		return PlayerPrefs.GetInt("MUSIC", 1) == 1;
	}
	public static void SetMusicaAtive(bool isActive){
		PlayerPrefs.SetInt("MUSIC", isActive ? 1 : 0);
	}
	public static int GetCoin(){
		return PlayerPrefs.GetInt("COIN", 0);
	}
	public static void SetCoin(int coin){
		PlayerPrefs.SetInt("COIN", coin);
	}
	public static void ResetCoin(){
		SetCoin(0);
	}
	public static bool IsSwipe(){
		return PlayerPrefs.GetInt("SWIPE", 0) == 1;
	}
	public static bool HasPurchased(){
		return PlayerPrefs.GetInt("PURCHASED", 0) == 1;
	}
	public static void PurchaseSuccess(){
		PlayerPrefs.SetInt("PURCHASED", 1);
	}
	public static void SetLevelReached(int level){
		PlayerPrefs.SetInt("LEVEL_REACHED", level);
	}
}
