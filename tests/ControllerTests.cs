// The level controller, in "Level N" scenes built as the example builds them.
using GalroRa;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ControllerTests
{
	internal static System.IO.StringWriter log;
	const string noVideo = "Reward Video Ads Not Loaded. Please Check Your Network";

	/// <summary>Loads "Level N" with coins at 0, sound and music on, nothing purchased and a video loaded.</summary>
	internal static GameController Play(int level, string hint = "disable")
	{
		Time.timeScale = 1;
		CacheUtils.SetCoin(0);
		CacheUtils.SetSoundAtive(true);
		CacheUtils.SetMusicaAtive(true);
		PlayerPrefs.SetInt("PURCHASED", 0);
		PlayerPrefs.SetString("HINT_VIDEO_LINK", hint);
		GalroRaAdsManager.Instance.videoLoaded = true;
		Store.PayForTests(false);
		System.Console.SetOut(log = new System.IO.StringWriter());
		Engine.Load = LevelScene.Build;
		SceneManager.LoadScene("Level " + level);
		Engine.Run(0.1f);
		return LevelScene.controller;
	}

	/// <summary>Puts the player on the target for a few frames.</summary>
	internal static void Touch(Component target)
	{
		LevelScene.player.transform.position = target.transform.position;
		Engine.Run(0.05f);
	}

	static void KillAll()
	{
		foreach (var enemy in LevelScene.enemies)
			Touch(enemy);
		Engine.Run(1.1f);
	}

	static string Active => SceneManager.GetActiveScene().name;

	[Fact]
	public void LevelStartShowsTheHud()
	{
		PlayerPrefs.SetInt("SWIPE", 1);
		var c = Play(12, "http://hint");
		Assert.Equal("12", c.levelText.text);
		Assert.Equal("0", c.textScore.text);
		Assert.Equal("0/2", c.textUIEnemy.text);
		Assert.True(c.GetComponent<AudioSource>().isPlaying);
		Assert.False(c.buttonControll.activeSelf);
		Assert.True(c.hintButton.activeSelf);

		PlayerPrefs.SetInt("SWIPE", 0);
		CacheUtils.SetMusicaAtive(false);
		PlayerPrefs.SetString("HINT_VIDEO_LINK", "ftp://hint");
		SceneManager.LoadScene("Level 12");
		Engine.Run(0.1f);
		c = LevelScene.controller;
		Assert.False(c.GetComponent<AudioSource>().isPlaying);
		Assert.True(c.buttonControll.activeSelf);
		Assert.False(c.hintButton.activeSelf);
	}

	[Fact]
	public void KilledEnemiesAreCountedAndOpenTheExit()
	{
		var c = Play(1);
		var box = LevelScene.box.GetComponent<BoxCollider2D>();
		Touch(LevelScene.enemies[0]);
		Engine.Run(0.9f);
		Assert.Equal("0/2", c.textUIEnemy.text);
		Engine.Run(0.1f);
		Assert.Equal("300", c.textScore.text);
		Assert.Equal("1/2", c.textUIEnemy.text);
		Assert.False(box.isTrigger);
		Touch(LevelScene.enemies[1]);
		Engine.Run(1);
		Assert.Equal("600", c.textScore.text);
		Assert.Equal("2/2", c.textUIEnemy.text);
		Assert.True(box.isTrigger);
		Assert.Equal(0, box.gameObject.layer);
		Assert.True(LevelScene.box.partical.activeSelf);
		Assert.Equal("BoxActiveKey", box.GetComponent<Animator>().state);
	}

	[Fact]
	public void LevelWithoutEnemiesIsCleared()
	{
		Engine.Load = LevelScene.Build;
		SceneManager.LoadScene("Level 3");
		foreach (var enemy in LevelScene.enemies)
			enemy.gameObject.SetActive(false);
		Engine.Run(0.1f);
		Assert.True(LevelScene.controller.isEndGame());
	}

	[Fact]
	public void MusicAndSoundButtonsFlipTheirSetting()
	{
		var c = Play(1);
		var music = c.GetComponent<AudioSource>();
		c.ToogleMusic();
		Assert.False(CacheUtils.IsMusicAtive());
		Assert.False(music.isPlaying);
		Assert.Same(c.SpriteMusicDeactive, c.bntMusicImage.sprite);
		c.ToogleMusic();
		Assert.True(music.isPlaying);
		Assert.Same(c.SpriteMusicActive, c.bntMusicImage.sprite);
		c.ToogleSound();
		Assert.False(CacheUtils.IsSoundAtive());
		Assert.Same(c.SpriteSoundDeactive, c.bntSoundImage.sprite);
		Assert.Contains("Ad action music", log.ToString());
		Assert.Contains("Ad action sound", log.ToString());
	}

	[Fact]
	public void PauseHaltsTheGameAndResumeUndoesIt()
	{
		var c = Play(5);
		var music = c.GetComponent<AudioSource>();
		CacheUtils.PurchaseSuccess();
		c.ButtonPause();
		Assert.True(c.panelPause.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		Assert.False(music.isPlaying);
		Assert.Contains("PlayOneShot pause", log.ToString());
		Assert.False(c.purchaseFullVersionButton.activeSelf);
		c.BackPanelPause();
		Assert.False(c.panelPause.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.DoesNotContain("Ad action", log.ToString());

		c = Play(6);
		c.ButtonPause();
		c.BackPanelPause();
		Assert.Contains("Ad action pause", log.ToString());
		Assert.Contains("Ad action cpauz", log.ToString());
	}

	[Fact]
	public void SkipPaysWithCoinsOrAVideo()
	{
		var c = Play(1);
		CacheUtils.SetCoin(1300);
		c.Skip();
		Assert.True(LevelScene.box.GetComponent<BoxCollider2D>().isTrigger);
		Engine.Run(2.1f);
		Assert.Equal(100, CacheUtils.GetCoin());
		Assert.Equal("2/2", c.textUIEnemy.text);

		c = Play(1);
		CacheUtils.SetCoin(1100);
		c.Skip();
		Assert.DoesNotContain("PlayOneShot enemy", log.ToString());
		Assert.True(CacheUtils.IsSoundAtive() && CacheUtils.IsMusicAtive());
		Engine.Run(2.1f);
		Assert.Equal(1100, CacheUtils.GetCoin());
		Assert.Equal("2/2", c.textUIEnemy.text);

		c = Play(1);
		GalroRaAdsManager.Instance.videoLoaded = false;
		c.Skip();
		Assert.Equal(noVideo, c.tooltipText.text);
		Engine.Run(1.1f);
		Assert.Equal("0/2", c.textUIEnemy.text);
	}

	[Fact]
	public void HintOpensTheWebviewAfterTheVideo()
	{
		var c = Play(12, "http://hint");
		c.ShowIdea();
		Assert.True(c.webview.gameObject.activeSelf);
		Assert.Contains("OpenURL http://hint?level=12", log.ToString());

		c = Play(12, "http://hint");
		GalroRaAdsManager.Instance.videoLoaded = false;
		c.ShowIdea();
		Assert.False(c.webview.gameObject.activeSelf);
		Assert.Equal(noVideo, c.tooltipText.text);
	}

	[Fact]
	public void PurchaseIsMarkedOnlyWhenPaid()
	{
		var c = Play(1);
		PlayerPrefs.SetString("MONEY_INFO_UNLOCK", "Full version");
		c.ShowPuchasePanel();
		Assert.True(c.purchaseNoticePanel.activeSelf);
		Assert.Equal("0.99$", c.moneyText.text);
		Assert.Equal("Full version", c.infoMoneyText.text);
		c.PurchaseNo();
		Assert.False(c.purchaseNoticePanel.activeSelf);
		c.PurchaseOk();
		Assert.Contains("Store purchase coin1: unpaid", log.ToString());
		Assert.Contains("coin1", c.tooltipText.text);
		Assert.False(CacheUtils.HasPurchased());
		Assert.Equal("Level 1", Active);

		Store.PayForTests(true);
		c.PurchaseOk();
		Assert.True(CacheUtils.HasPurchased());
		Assert.Equal("MainMenu", Active);
	}

	[Fact]
	public void RestartResetsCoinsAndReloadsTheLevel()
	{
		var c = Play(4);
		CacheUtils.SetCoin(900);
		c.Restart();
		Assert.Equal(0, CacheUtils.GetCoin());
		Assert.Equal("Level 4", Active);
		Assert.NotSame(c, LevelScene.controller);
	}

	[Fact]
	public void HomeGoesToLevelSelect()
	{
		Play(7).Home();
		Assert.Equal(7, LevelSelect.levelPlaying);
		Assert.Equal("SelecteLevel", Active);
	}

	[Fact]
	public void WinNeedsEveryEnemyDownAndLoadsTheNextLevel()
	{
		var c = Play(12);
		c.NextLevel();
		Assert.False(c.panelWin.activeSelf);
		KillAll();
		c.NextLevel();
		Assert.True(c.panelWin.activeSelf);
		Engine.Run(0.9f);
		Assert.Equal("Level 12", Active);
		Engine.Run(0.2f);
		Assert.Equal(13, PlayerPrefs.GetInt("LEVEL_REACHED"));
		Assert.Equal("Level 13", Active);

		c = Play(56);
		KillAll();
		c.NextLevel();
		Engine.Run(1.1f);
		Assert.Equal("MainMenu", Active);
	}

	[Fact]
	public void LoseResetsCoinsAndShowsThePanelLater()
	{
		var c = Play(1);
		CacheUtils.SetCoin(500);
		c.PanelLose();
		Assert.Equal(0, CacheUtils.GetCoin());
		Assert.False(c.GetComponent<AudioSource>().isPlaying);
		Engine.Run(0.4f);
		Assert.False(c.panelLose.activeSelf);
		Engine.Run(0.2f);
		Assert.True(c.panelLose.activeSelf);
	}
}
