/*
 * Controls one level. It parses the level number from the scene name, counts the scene's Enemy
 * objects in Awake, and each frame shows the coins and kills. Enemy reports deaths through
 * SumEnemy; once kills reach the total, the BoxActives box opens and NextLevel shows the win panel
 * and loads the next level. Pause, skip, hint, purchase, restart and home handlers drive the pause
 * panel, Time.timeScale, music and the settings kept in CacheUtils, and send ad actions on levels
 * above ServerConfig.LevelAds.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using GalroRa;
using GoogleMobileAds.Api;

public class GameController : StoreEventHandler 
{
	int levelUnlock;
	AudioSource audioSource;
	PlayerMovement player;
	public GEAnimExecute panelPause;
	public GameObject ButtonSkip;
	public GameObject buttonControll;
	public GameObject panelLose;
	public GameObject panelWin;
    #region Core variable
	
    /// <summary>
    /// Fixed in Awake from the Enemy objects present at load; enemy counts reported deaths against
    /// it.
    /// </summary>
    int totalEnemy;
	[HideInInspector]
	public int enemy;
	[HideInInspector]
	public SceneFade fader;
	[HideInInspector]
	public int currentLevel;
	[HideInInspector]
	public int levelButton;
    #endregion
    
    #region Const
    public AudioClip pauseClip;
    // Text
    public Text textScore;
    public Text levelText;
    public Text textKey;
    public Text textUIEnemy;
    public Text moneyText;
    public Text infoMoneyText;

    // Panel
    public GameObject purchaseNoticePanel;
    public GameObject purchaseFullVersionButton;
    public GameObject hintButton;

    // Image
    public Image bntMusicImage;
    public Image bntSoundImage;

    // Sprite
    public Sprite SpriteSoundActive;
    public Sprite SpriteSoundDeactive;
    public Sprite SpriteMusicActive;
    public Sprite SpriteMusicDeactive;

    string videoHintLink;
    public RankWebview webview;
    #endregion
   
	// Use this for initialization
	void Start ()
	{
		// Lets StoreEventHandler run its own start-up before the level setup below.
		base.Start();
		enemy = 0;
        audioSource= GetComponent<AudioSource>();
        if (CacheUtils.IsMusicAtive())
		audioSource.Play();
		else 
		audioSource.Pause();
        Time.timeScale = 1;
        Scene currentScene = SceneManager.GetActiveScene();
        string sceneName = currentScene.name;
        // Scene names must read "Level N": "Level 12" becomes "12" and parses to 12, and any other
        // name makes int.Parse throw.
        string lvl = sceneName.Replace("Level ", string.Empty);
        currentLevel = int.Parse(lvl);
		
        levelText.text=string.Empty+currentLevel;//change level UI
		fader = FindObjectOfType<SceneFade>();
		
		// The on-screen control buttons show only when swipe control is off.
		buttonControll.SetActive(CacheUtils.IsSwipe()? false : true);
		
		// The stored link defaults to "disable", so the hint button shows only when a saved link
		// starts with http. The level is then appended, for example ?level=12.
		var link = PlayerPrefs.GetString("HINT_VIDEO_LINK", "disable").Trim();
		
		if(link.StartsWith("http"))
        {
			videoHintLink = link + "?level=" + currentLevel;
			hintButton.SetActive(true);
		}
		else
        {
			hintButton.SetActive(false);
		}
	}
	
	void Awake ()
	{
		totalEnemy=FindObjectsOfType<Enemy>().Length;//enemy trong man choi
		player=FindObjectOfType<PlayerMovement>();
	}
	
	void Update()
    {
		if(enemy<=0){
			enemy=0;
		}
		textScore.text= string.Empty+CacheUtils.GetCoin();
		// Shows kills over the total, for example 3/5.
		textUIEnemy.text=enemy+"/"+totalEnemy;
	}
    /// <summary>
    /// Static; adds scores to the coin balance kept by CacheUtils, for example 300 per enemy
    /// killed.
    /// </summary>
    public static void SumScore(int scores){
        var currentScore = CacheUtils.GetCoin();
        CacheUtils.SetCoin(currentScore + scores);
	}
	
	public void SumEnemy(int enemys)
	{
		enemy += enemys;
		// Once kills reach the total, the level's BoxActives is activated, which requires one in
		// the scene.
		if(isEndGame()){
			FindObjectOfType<BoxActives>().ActiveBox();
		}
	}

	public bool isEndGame(){
		if(enemy >= totalEnemy){
			return true;
		}
		return false;
	}

	//Music
	public void ToogleMusic(){
		SetMusic(!CacheUtils.IsMusicAtive());
	}

	public void ToogleSound(){
		SetSound(!CacheUtils.IsSoundAtive());
	}

	void SetMusic(bool isActive){

		// Reports the toggle to the ads manager before applying it.
		GalroRaAdsManager.Instance.Action("music");

		bntMusicImage.sprite = isActive ? SpriteMusicActive : SpriteMusicDeactive;
		CacheUtils.SetMusicaAtive(isActive);
		if (isActive)
			audioSource.Play();
			else 
			audioSource.Pause();
	}

	void SetSound(bool isActive){
		GalroRaAdsManager.Instance.Action("sound");

		bntSoundImage.sprite = isActive ? SpriteSoundActive : SpriteSoundDeactive;
		CacheUtils.SetSoundAtive(isActive);
	}

	// PauseGame
	public void ButtonPause()
	{
		// tooltipText is inherited from StoreEventHandler; each panel action clears it first.
		tooltipText.text = string.Empty;

		// Init Value
		bntMusicImage.sprite = CacheUtils.IsMusicAtive() ? SpriteMusicActive : SpriteMusicDeactive;
		bntSoundImage.sprite = CacheUtils.IsSoundAtive() ? SpriteSoundActive : SpriteSoundDeactive;
		purchaseFullVersionButton.SetActive(!CacheUtils.HasPurchased());

		// Show Panel
		panelPause.gameObject.SetActive(true);
		panelPause.Show(() => { });
		if(CacheUtils.IsMusicAtive())
		audioSource.Pause();
		// A timeScale of 0 freezes scaled motion and WaitForSeconds until a handler sets it back
		// to 1.
		Time.timeScale = 0;
		if(CacheUtils.IsSoundAtive())
		player.audioSource.PlayOneShot(pauseClip);

        // Ad actions are sent only on levels above ServerConfig.LevelAds().
        if (currentLevel > ServerConfig.LevelAds())
		{
            GalroRaAdsManager.Instance.Action("pause");
		}
	}
	// Exit
	public void BackPanelPause()
	{
        tooltipText.text = string.Empty;
        
		panelPause.Hide(() =>
		{
			if(CacheUtils.IsMusicAtive())
			audioSource.Play();
			Time.timeScale = 1;
			panelPause.gameObject.SetActive(false);

            if (currentLevel > ServerConfig.LevelAds())
            {
                GalroRaAdsManager.Instance.Action("cpauz");
            }
		});
        
	}
	//skip mn bang qc
	
	public void Skip()
	{
		panelPause.Hide(() =>
		{
			if(CacheUtils.IsMusicAtive())
			audioSource.Play();
			Time.timeScale = 1;
			panelPause.gameObject.SetActive(false);

			Enemy[] enemys=FindObjectsOfType<Enemy>();
			Time.timeScale = 1;
            // Skipping costs 600 coins per remaining enemy, so 3 enemies cost 1800. A balance
            // smaller than that falls back to a rewarded video.
            var money = enemys.Length * 300 * 2;
            Debug.Log((money) + "" + CacheUtils.GetCoin());
            if (money > CacheUtils.GetCoin())
            {
                SkipByAds();
            }
			else
			{
                CacheUtils.SetCoin(CacheUtils.GetCoin() - money);
                if (currentLevel > ServerConfig.LevelAds())
				{
                	GalroRaAdsManager.Instance.Action("skip");
				}
				skippLevelExecute(enemys);
			}
		});
	}

	/// <summary>
	/// Kills each remaining non-null enemy without paying coins and activates the box for each one.
	/// Each death still reports to SumEnemy after its one-second delay.
	/// </summary>
	void skippLevelExecute(Enemy[] enemys)
	{
		foreach(var enemy in enemys){
			if(enemy!=null){
				enemy.DelayTimeDie(true);
				FindObjectOfType<BoxActives>().ActiveBox();
			}
		}
	}

	public void ShowIdea(){
		tooltipText.text = string.Empty;

		// Without a loaded rewarded video, only a tooltip is shown.
		if(!GalroRaAdsManager.Instance.RewardBasedVideoIsLoaded())
		{
			ShowToolTipText("Reward Video Ads Not Loaded. Please Check Your Network");
		}
		else
		{
			// Clears the reward event before subscribing the hint handler; SkipByAds does the same
			// with its own handler.
			GalroRaAdsManager.Instance.ClearAdRewardedEvent();
			RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewardedByWebview;
			GalroRaAdsManager.Instance.RewardBasedVideoShow();
		}
	}

	public void HandleRewardBasedVideoRewardedByWebview(object sender, Reward args)
	{
		Debug.Log("======== HandleRewardBasedVideoRewarded======");
		webview.gameObject.SetActive(true);
		// Opens the hint page built in Start; the hint button is shown only when that link was
		// built.
		webview.LoadWeb(videoHintLink);
	}

	public void SkipByAds(){
		if(!GalroRaAdsManager.Instance.RewardBasedVideoIsLoaded())
		{
			ShowToolTipText("Reward Video Ads Not Loaded. Please Check Your Network");
		}
		else
		{
			GalroRaAdsManager.Instance.ClearAdRewardedEvent();
			RewardBasedVideoAd.Instance.OnAdRewarded += HandleRewardBasedVideoRewarded;
			GalroRaAdsManager.Instance.RewardBasedVideoShow();
		}
	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		Debug.Log("======== HandleRewardBasedVideoRewarded======");
		// StartCoroutine runs Delay up to its first yield at once, so its sound check sees sound
		// switched off. The saved settings are restored after the enemies are killed.
		var isSoundActive = CacheUtils.IsSoundAtive();
		var isMusicActive = CacheUtils.IsMusicAtive();

        CacheUtils.SetMusicaAtive(false);
        CacheUtils.SetSoundAtive(false);

		skippLevelExecute(FindObjectsOfType<Enemy>());

		CacheUtils.SetMusicaAtive(isMusicActive);
        CacheUtils.SetSoundAtive(isSoundActive);	
	}

	//Show puchase panel
	public void ShowPuchasePanel()
	{
		tooltipText.text = string.Empty;

		panelPause.Hide(() =>
		{
			panelPause.gameObject.SetActive(false);
			// The text and price come from PlayerPrefs, with 0.99$ as the price fallback and coin1
			// as the product fallback.
			infoMoneyText.text=PlayerPrefs.GetString("MONEY_INFO_UNLOCK", infoMoneyText.text);
			moneyText.text=PlayerPrefs.GetString("MONEY_UNLOCK", "0.99$");
			purchaseNoticePanel.SetActive(true);
		});
	}

	public void PurchaseOk()
	{
		Time.timeScale = 1;
		if(CacheUtils.IsMusicAtive())
		audioSource.Play();
		purchaseNoticePanel.SetActive(false);
        BuyProduct(PlayerPrefs.GetString("PURCHASE_NAME","coin1"));
	}

	/// <summary>
	/// Overrides the StoreEventHandler callback: records the purchase in CacheUtils and returns to
	/// the main menu.
	/// </summary>
	public override void BuyCoinsSuccess(string itemName){
		Debug.Log(" - BuyCoinsSuccess: " + itemName);
		CacheUtils.PurchaseSuccess();
		SceneManager.LoadScene("MainMenu");
	}

	public void PurchaseNo()
	{
		Time.timeScale = 1;
		if(CacheUtils.IsMusicAtive())
		audioSource.Play();
		purchaseNoticePanel.SetActive(false);		
	}
	//Restart
	public void Restart()
	{
		tooltipText.text = string.Empty;

		panelPause.Hide(() =>
		{
			// Resets the coins and reloads the current scene by build index. LoadScene takes
			// effect at the end of the frame, so the ad action after it still runs.
			CacheUtils.ResetCoin();
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

            if (currentLevel > ServerConfig.LevelAds())
            {
                GalroRaAdsManager.Instance.Action("restart");
            }
		});
		
	}
	//	Home
	public void Home()
	{
		tooltipText.text = string.Empty;

		panelPause.Hide(() =>
		{
			LevelSelect.levelPlaying = currentLevel;
			SceneManager.LoadScene("SelecteLevel");

            if (currentLevel > ServerConfig.LevelAds())
            {
                GalroRaAdsManager.Instance.Action("blvel");
            }
		});
	}
	//level
	public void LevelUnlock(){

		// Winning level 12 unlocks level 13. From level 56 on, the game fades to the main menu
		// instead of a next level.
		levelUnlock = currentLevel + 1;
		CacheUtils.SetLevelReached(levelUnlock);
        if (currentLevel > ServerConfig.LevelAds())
		{
			GalroRaAdsManager.Instance.Action("win");
		}
		if(currentLevel >= 56)
        {	
            LevelSelect.levelPlaying = currentLevel;			
			fader.FadeTo("MainMenu");
        }
        else
		{
            LevelSelect.levelPlaying = currentLevel + 1;
		    fader.FadeTo("Level " + (currentLevel+1));
        }
	}
	//next level
	public void NextLevel()
	{
		// Does nothing until every counted enemy has been reported.
		if(enemy>=totalEnemy){
			StartCoroutine(DelayWin());
		}
	}
	//panel lose
	public void PanelLose(){
		// Losing clears the coins in the same way Restart does.
		CacheUtils.ResetCoin();
		StartCoroutine(ActivePanelLose());
		
	}
//Delay
	IEnumerator DelayWin(){
		
		if(CacheUtils.IsMusicAtive())
		audioSource.Stop();
		panelWin.SetActive(true);
		// The win panel shows for one second of scaled time before LevelUnlock fades to the next
		// scene.
		yield return new WaitForSeconds(1.0f);
		LevelUnlock();
		
	}

	IEnumerator ActivePanelLose(){
		if(CacheUtils.IsMusicAtive())
		audioSource.Stop();
		yield return new WaitForSeconds(0.5f);
		panelLose.SetActive(true);

        if (currentLevel > ServerConfig.LevelAds())
		{
            GalroRaAdsManager.Instance.Action("lose");
		}
	}
}
