// The start. Unity loads a scene's objects and then calls the scripts; scenes are not written, so
// Build creates the objects of a "Level N" scene, and Main plays level 1 through to level 2.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class LevelScene
{
	public static GameController controller;
	public static PlayerMovement player;
	public static Enemy[] enemies;
	public static BoxActives box;
	public static readonly int wallLayer = LayerMask.NameToLayer("wall");

	public static GameObject Make(string name, float x = 0, float y = 0, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, bool active = true) where T : Component, new() => Make(name, 0, 0, active).AddComponent<T>();

	/// <summary>Creates the objects of the scene that SceneManager loads; only "Level N" scenes have any.</summary>
	public static void Build(string scene)
	{
		if (!scene.StartsWith("Level "))
			return;
		var g = Make("Controller");
		g.tag = "controller";
		g.AddComponent<AudioSource>();
		controller = g.AddComponent<GameController>();
		controller.panelPause = Add<GEAnimExecute>("PanelPause", false);
		controller.buttonControll = Make("ButtonControll");
		controller.panelLose = Make("PanelLose", active: false);
		controller.panelWin = Make("PanelWin", active: false);
		controller.purchaseNoticePanel = Make("PurchaseNoticePanel", active: false);
		controller.purchaseFullVersionButton = Make("PurchaseFullVersionButton");
		controller.hintButton = Make("HintButton");
		controller.webview = Add<RankWebview>("Webview", false);
		controller.pauseClip = new AudioClip { name = "pause" };
		controller.textScore = Add<Text>("TextScore");
		controller.levelText = Add<Text>("LevelText");
		controller.textUIEnemy = Add<Text>("TextUIEnemy");
		controller.moneyText = Add<Text>("MoneyText");
		controller.infoMoneyText = Add<Text>("InfoMoneyText");
		controller.tooltipText = Add<Text>("TooltipText");
		controller.bntMusicImage = Add<Image>("BntMusic");
		controller.bntSoundImage = Add<Image>("BntSound");
		controller.SpriteMusicActive = new Sprite { name = "MusicOn" };
		controller.SpriteMusicDeactive = new Sprite { name = "MusicOff" };
		controller.SpriteSoundActive = new Sprite { name = "SoundOn" };
		controller.SpriteSoundDeactive = new Sprite { name = "SoundOff" };
		Add<SceneFade>("Fader");

		g = Make("Player", -3, 0.5f);
		g.tag = "Player";
		g.AddComponent<AudioSource>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		player = g.AddComponent<PlayerMovement>();

		g = Make("Floor");
		g.layer = wallLayer;
		g.AddComponent<BoxCollider2D>().size = new Vector2(40, 0.2f);

		var point = Make("Point300");
		enemies = new[] { NewEnemy(2, point), NewEnemy(5, point) };

		g = Make("Box", 8, 0.5f);
		g.layer = wallLayer;
		g.AddComponent<Animator>();
		g.AddComponent<BoxCollider2D>();
		box = g.AddComponent<BoxActives>();
		box.partical = Make("BoxParticle", active: false);
	}

	/// <summary>An enemy standing on the floor, walking between x - 1 and x + 1.</summary>
	static Enemy NewEnemy(float x, GameObject point)
	{
		var g = Make("Enemy", x, 0.5f);
		g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		var collider = g.AddComponent<BoxCollider2D>();
		collider.isTrigger = true;
		collider.size = new Vector2(0.8f, 0.8f);
		g.AddComponent<Animator>();
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<PathMovement>().points = new[] { Make("PathFrom", x - 1, 0.5f).transform, Make("PathTo", x + 1, 0.5f).transform };
		var enemy = g.AddComponent<Enemy>();
		enemy.whatIsWall = 1 << wallLayer;
		enemy.point = point;
		enemy.enemyClip = new AudioClip { name = "enemy" };
		return enemy;
	}

	static string hud;

	/// <summary>Runs the given seconds, printing the HUD texts whenever they change.</summary>
	static void Play(float seconds)
	{
		for (; seconds > 0; seconds -= 0.1f)
		{
			Engine.Run(0.1f);
			var now = $"level {controller.levelText.text}, coins {controller.textScore.text}, enemies {controller.textUIEnemy.text}";
			if (now != hud && controller.levelText.text != null)
				Debug.Log(hud = now);
		}
	}

	static void Main()
	{
		Engine.Load = Build;
		SceneManager.LoadScene("Level 1");
		Play(0.5f);
		foreach (var enemy in enemies)
		{
			player.transform.position = enemy.transform.position;
			Play(1.5f);
		}
		Debug.Log("Exit box open: " + box.GetComponent<BoxCollider2D>().isTrigger);
		controller.NextLevel();
		Play(1.5f);
		Debug.Log("Active scene: " + SceneManager.GetActiveScene().name);
	}
}
