// The level pieces, each added to a "Level 1" scene away from its enemies.
using System.Linq;
using UnityEngine;
using Xunit;
using static ControllerTests;
using static LevelScene;

public class PieceTests
{
	/// <summary>
	/// One sixtieth of a second, passed to Engine.Run where a test needs the pieces to react just
	/// once.
	/// </summary>
	const float frame = 1 / 60f;

	/// <summary>
	/// Builds a bare object through Make with x and a height of 20, then adds each requested
	/// component in the order given. The types arrive as runtime values, so the generic
	/// AddComponent is bound to each one by reflection.
	/// </summary>
	static GameObject Piece(float x, params System.Type[] components)
	{
		var g = Make("Piece", x, 20);
		foreach (var type in components)
			g.GetType().GetMethod("AddComponent").MakeGenericMethod(type).Invoke(g, null);
		return g;
	}

	[Fact]
	public void EnemyWalksAndStopsWhenThePlayerIsAhead()
	{
		Play(1);
		var enemy = enemies[0];
		var path = enemy.GetComponent<PathMovement>();
		var x = enemy.transform.position.x;
		// The enemy's path speed is expected to be one of three fixed values.
		Assert.Contains(path.Speed, new[] { 0.4f, 0.5f, 0.6f });
		Assert.Equal("Move", enemy.GetComponent<Animator>().state);
		Engine.Run(2.1f);
		Assert.NotEqual(x, enemy.transform.position.x);
		// After about two seconds the enemy has moved, and its path movement stays on exactly
		// while the animator is still in Move.
		Assert.Equal(enemy.GetComponent<Animator>().state == "Move", path.enabled);

		path.enabled = true;
		player.gameObject.layer = wallLayer;
		// A negative x scale means the enemy faces right, so the player is placed 0.9 units in
		// front of it on the wall layer, and one frame later the path movement must be off.
		var ahead = enemy.transform.localScale.x < 0 ? Vector2.right : Vector2.left;
		player.transform.position = enemy.transform.position + (Vector3)(ahead * 0.9f);
		Engine.Run(frame);
		Assert.False(path.enabled);
	}

	[Fact]
	public void EnemyDiesWithNoWallBelowOrOnATrap()
	{
		Play(1);
		// Enemy 0 is lifted to (30, 5) with nothing under it, while a trap is dropped onto enemy
		// 1, so both should die within 1.1 seconds.
		enemies[0].transform.position = new Vector3(30, 5, 0);
		var trap = Piece(0, typeof(BoxCollider2D));
		trap.tag = "trap";
		trap.transform.position = enemies[1].transform.position;
		Engine.Run(1.1f);
		Assert.Equal(600, CacheUtils.GetCoin());
		Assert.Equal(2, controller.enemy);
	}

	[Fact]
	public void GunFiresAlongItsRotationAndBulletsGo()
	{
		Play(1);
		// The bullet prefab sits far off at x = -50, and the piece tagged Destroy at x = 17 lies
		// just left of the first gun.
		var prefab = Piece(-50, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bullet));
		prefab.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		prefab.GetComponent<BoxCollider2D>().isTrigger = true;
		Piece(17, typeof(BoxCollider2D)).tag = "Destroy";
		var directions = new[] { Vector2.left, Vector2.down, Vector2.right, Vector2.up };
		var shots = new Bullet[4];
		// Guns stand at x = 20, 30, 40 and 50, turned 0, 90, 180 and 270 degrees. For example, i =
		// 2 gives a gun at x = 40 turned 180 degrees, whose bullet must move right at speed 2.
		for (var i = 0; i < 4; i++)
		{
			var g = Piece(20 + 10 * i, typeof(Animator), typeof(BoxCollider2D), typeof(Gun));
			g.transform.localEulerAngles = new Vector3(0, 0, 90 * i);
			g.GetComponent<BoxCollider2D>().isTrigger = true;
			var gun = g.GetComponent<Gun>();
			gun.bullet = prefab;
			gun.poitShoot = gun.child = g.transform;
			gun.speed = 2;
			gun.timeShoot = 0.5f;
			gun.clipShoot = new AudioClip { name = "shoot" };
			// Bullets that already exist are noted first, so Except leaves exactly the one fired
			// during the 0.5 second shooting interval.
			var before = Object.FindObjectsOfType<Bullet>();
			Touch(gun);
			player.transform.position = new Vector3(-20, 0, 0);
			Engine.Run(0.5f);
			shots[i] = Object.FindObjectsOfType<Bullet>().Except(before).Single();
			Assert.Equal(directions[i] * 2, shots[i].GetComponent<Rigidbody2D>().velocity);
			Assert.Equal("GunShoot", g.GetComponent<Animator>().state);
		}
		Assert.Contains("PlayOneShot shoot", log.ToString());
		// The left-flying shot from x = 20 reaches the Destroy piece at x = 17 and is gone.
		Assert.True(shots[0] == null);
		Touch(shots[1]);
		Assert.True(shots[1] == null);
		// The upward shot meets nothing, so it survives 3.5 more seconds but is expected to be
		// removed within half a second after that.
		Engine.Run(3.5f);
		Assert.False(shots[3] == null);
		Engine.Run(0.5f);
		Assert.True(shots[3] == null);
	}

	[Fact]
	public void AtkGunSwitchesItsGunOff()
	{
		Play(1);
		var gun = Piece(20, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Gun));
		var atk = Piece(25, typeof(BoxCollider2D), typeof(AtkGun)).GetComponent<AtkGun>();
		atk.GetComponent<BoxCollider2D>().isTrigger = true;
		atk.gun = gun.GetComponent<Gun>();
		atk.particalHit = Make("Hit", active: false);
		// Touching the AtkGun hides and disables the linked gun, shows the hit effect and destroys
		// the AtkGun itself, which Unity's == null then reports.
		Touch(atk);
		Assert.False(gun.GetComponent<SpriteRenderer>().enabled);
		Assert.False(gun.GetComponent<BoxCollider2D>().enabled);
		Assert.True(atk.particalHit.activeSelf);
		Assert.True(atk == null);
	}

	[Fact]
	public void BombIsSilentWithoutSoundAndExplodes()
	{
		Play(1);
		// With sound switched off, the bomb is expected to disable the AudioSource it finds among
		// its children.
		CacheUtils.SetSoundAtive(false);
		var bomb = Piece(20, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BoomBoom)).GetComponent<BoomBoom>();
		bomb.GetComponent<BoxCollider2D>().isTrigger = true;
		var sound = Make("Sound").AddComponent<AudioSource>();
		sound.transform.SetParent(bomb.transform);
		bomb.effBomm = Make("Explosion", active: false);
		Touch(bomb);
		Assert.False(sound.enabled);
		Assert.False(bomb.GetComponent<SpriteRenderer>().enabled);
		Assert.True(bomb.effBomm.activeSelf);
		// The bomb object must still exist at 1.4 seconds and be gone by 1.5.
		Engine.Run(1.4f);
		Assert.False(bomb == null);
		Engine.Run(0.1f);
		Assert.True(bomb == null);
	}

	[Fact]
	public void TimedBricksSwitchOnInChain()
	{
		Play(1);
		var types = new[] { typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BrickOnOff) };
		var first = Piece(20, types).GetComponent<BrickOnOff>();
		var next = Piece(22, types).GetComponent<BrickOnOff>();
		first.AutoStart = true;
		first.timer = next.timer = 1;
		first.nextActives = new[] { next };
		// An empty array rather than null marks the end of the chain.
		next.nextActives = new BrickOnOff[0];
		first.gameObject.layer = wallLayer;
		Engine.Run(0.1f);
		Assert.Equal("BrickOnOff", first.GetComponent<Animator>().state);
		Assert.True(first.GetComponent<SpriteRenderer>().enabled);
		Assert.False(next.GetComponent<SpriteRenderer>().enabled);
		Assert.False(next.GetComponent<BoxCollider2D>().enabled);
		// After the first brick's one-second timer, it turns off and passes activation to the next
		// brick.
		Engine.Run(1);
		Assert.Equal("BrickOff", first.GetComponent<Animator>().state);
		Assert.True(next.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal("BrickOnOff", next.GetComponent<Animator>().state);

		Assert.Equal(wallLayer, first.gameObject.layer);
		player.transform.position = first.transform.position;
		Engine.Run(frame);
		// With the player standing inside the active brick, one frame drops the brick from the
		// wall layer to layer 0.
		Assert.Equal(0, first.gameObject.layer);
	}

	[Fact]
	public void BrokenBrickBreaksOnEntryOrAtOnceEvenWhilePaused()
	{
		Play(1);
		var brick = Piece(20, typeof(Animator), typeof(BoxCollider2D), typeof(BrokenBrick)).GetComponent<BrokenBrick>();
		brick.GetComponent<BoxCollider2D>().isTrigger = true;
		brick.WillBreak = true;
		Touch(brick);
		Assert.Equal("BoxBrickCut", brick.GetComponent<Animator>().state);
		// With time scale at 0 the collider still switches off, so the break does not wait on
		// scaled time. Time scale is restored afterwards because it is global and would otherwise
		// leak into later steps and tests.
		Time.timeScale = 0;
		Engine.Run(0.2f);
		Assert.False(brick.GetComponent<BoxCollider2D>().enabled);
		Time.timeScale = 1;
		Engine.Run(1);
		Assert.True(brick == null);

		brick = Piece(30, typeof(Animator), typeof(BoxCollider2D), typeof(BrokenBrick)).GetComponent<BrokenBrick>();
		brick.GetComponent<BoxCollider2D>().isTrigger = true;
		Touch(brick);
		// Without WillBreak a touch does nothing, yet setting WillBreak on the touched brick
		// starts the cut animation at once.
		Assert.Null(brick.GetComponent<Animator>().state);
		brick.WillBreak = true;
		Assert.Equal("BoxBrickCut", brick.GetComponent<Animator>().state);
	}

	[Fact]
	public void OneWayWallIsPassableFromItsOpenSideOnly()
	{
		Play(1);
		var block = LayerMask.NameToLayer("block");
		// The open side turns with the wall: up at 0 degrees, left at 90, down at 180 and right at
		// 270.
		var open = new[] { new Vector3(0, 1, 0), new Vector3(-1, 0, 0), new Vector3(0, -1, 0), new Vector3(1, 0, 0) };
		for (var i = 0; i < 4; i++)
		{
			var wall = Piece(20);
			wall.transform.localEulerAngles = new Vector3(0, 0, 90 * i);
			var child = Make("Arrow").transform;
			child.SetParent(wall.transform);
			wall.AddComponent<CamparingPosision>();
			player.transform.position = wall.transform.position + open[i];
			Engine.Run(frame);
			Assert.Equal(0, wall.layer);
			// The arrow's local angle undoes the wall's rotation. For example, 90 plus 270 gives
			// 360, so the arrow keeps a world angle of 0.
			Assert.Equal(new[] { 0, 270, 180, 90 }[i], child.localEulerAngles.z);
			player.transform.position = wall.transform.position - open[i];
			Engine.Run(frame);
			Assert.Equal(block, wall.layer);
			// Each wall is destroyed so it cannot affect the next direction.
			Object.Destroy(wall);
		}
	}

	[Fact]
	public void OnlyAnOutGateTurnsItsChild()
	{
		Play(1);
		foreach (var type in new[] { GateDirectionType.OUT, GateDirectionType.IN })
		{
			var gate = Piece(20);
			gate.transform.localEulerAngles = new Vector3(0, 0, 90);
			var child = Make("GateChild").transform;
			child.SetParent(gate.transform);
			gate.AddComponent<Gate>().directionType = type;
			Engine.Run(frame);
			// Only the OUT gate copies its 90 degree turn onto the child, while the IN gate leaves
			// the child at 0.
			Assert.Equal(type == GateDirectionType.OUT ? 90 : 0, child.localEulerAngles.z);
		}
	}

	[Fact]
	public void TouchMessagesSetTheColours()
	{
		Play(1);
		var sprite = Piece(20, typeof(SpriteRenderer), typeof(Test)).GetComponent<SpriteRenderer>();
		// Each message is sent by name, and the expected colours are written as byte values
		// divided by 255, while OnTouchExit resets the colour to black.
		sprite.gameObject.SendMessage("OnTouchDown");
		Assert.Equal(new Color(2/255f, 3/255f, 4/255f), sprite.color);
		sprite.gameObject.SendMessage("OnTouchUp");
		Assert.Equal(new Color(22/255f, 32/255f, 42/255f), sprite.color);
		sprite.gameObject.SendMessage("OnTouchStay");
		Assert.Equal(new Color(20/255f, 30/255f, 40/255f), sprite.color);
		sprite.gameObject.SendMessage("OnTouchExit");
		Assert.Equal(new Color(0, 0, 0), sprite.color);
	}
}
