/*
 * Runs the player controller and the enemy, trigger and utility scripts on the harness physics,
 * and asserts on positions, health, energy, the log and animation states. Level builds the shared
 * scene and stores the player, its ThirdPController and its HealthEnergy in fields that Pos and
 * the tests read, so it runs first in every test that uses them. Box, Thing and Foe build
 * colliders, interaction objects and enemies. Hold, Kill and Heard wrap timed key holds,
 * synchronous KillMe hits and the sound log.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Engine;
using static Xunit.Assert;
using ObjType = InteractionObj.ObjType;

// Scripts that run on the plain physics: controller moves, rays, triggers, bodies, pointer, visibility.
public class PhysicsTests : GameTest
{
	/// <summary>
	/// These are null until Level runs; the menu test builds its scene directly and never uses
	/// them.
	/// </summary>
	GameObject player;
	ThirdPController tpc;
	HealthEnergy he;
	Vector3 Pos { get { return player.transform.position; } }
	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	/// <summary>
	/// ground is false when a test supplies its own floor. more runs inside the same Build
	/// callback, so its objects are built together with the player. The two frames before returning
	/// mean each test starts with the scene already running.
	/// </summary>
	void Level(Action more = null, bool ground = true)
	{
		Build(() =>
		{
			Scenes.MainCamera(); Scenes.GameLogicBlock();
			if (ground) Scenes.Ground();
			new GameObject("Texts").AddComponent<TextManager>();
			player = Scenes.Player(Vector3.zero);
			if (more != null) more();
		});
		tpc = player.GetComponent<ThirdPController>();
		he = player.GetComponent<HealthEnergy>();
		Frames(2);
	}

	static GameObject Box(string name, Vector3 at, Vector3 size, bool trigger = false)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// A unit box tagged InteractionObj with its type set. The interaction tests rely on both the
	/// tag and the type.
	/// </summary>
	static GameObject Thing(string name, Vector3 at, ObjType type)
	{
		GameObject go = Box(name, at, Vector3.one);
		go.tag = "InteractionObj";
		go.AddComponent<InteractionObj>().type = type;
		return go;
	}

	// An enemy as a level holds it, facing the player: controller, sound and its clips.
	static GameObject Foe(string name, Vector3 at, params string[] clips)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		// The foe faces the origin, where Level places the player.
		go.transform.LookAt(Vector3.zero);
		go.AddComponent<CharacterController>().center = Vector3.up;
		go.AddComponent<AudioSource>();
		var anim = go.AddComponent<Animation>();
		foreach (string c in clips) anim.AddClip(Scenes.Clip(c, 1), c);
		return go;
	}

	static readonly string[] Worker = { "Robotnik_Idle", "Robotnik_Walk", "Robotnik_Attack", "Robotnik_Death" };
	static AnimationClip Clip(GameObject go, string name) { return go.animation[name].clip; }
	/// <summary>
	/// The extra frame after the key is released lets the release be seen before the caller
	/// asserts.
	/// </summary>
	static void Hold(string key, float seconds) { KeyDown(key); Seconds(seconds); KeyUp(key); Frame(); }
	/// <summary>
	/// All hits are sent at once within a single frame.
	/// </summary>
	static void Kill(GameObject go, int hits) { for (int i = 0; i < hits; i++) go.SendMessage("KillMe"); }
	/// <summary>
	/// This is a substring match over the whole sound log, so any earlier matching sound also
	/// counts.
	/// </summary>
	static bool Heard(string clip) { return Sounds.Any(s => s.Contains(clip)); }

	/// <summary>
	/// A Fastener with a single direction mark and time 45. The death test uses it for respawn at
	/// the mark, and the boar test for the time bonus.
	/// </summary>
	static Fastener Race(Vector3 at, GameObject mark)
	{
		var race = new GameObject("race").AddComponent<Fastener>();
		race.transform.position = at;
		race.kierunki = new[] { mark };
		race.tlo = Scenes.Blank("tlo");
		race.model = new GameObject("stone");
		race.time = 45;
		return race;
	}

	[Fact]
	public void WalkSprintDrainsEnergyEmptyLocksRunning()
	{
		Level();
		KeyDown("w");
		Seconds(1);
		// One second of walking covers 1.4–2.1 units. Sprinting then covers 4–6.1 units in a
		// second and takes energy from 10 to about 8.
		InRange(Pos.z, 1.4f, 2.1f);
		float z = Pos.z;
		KeyDown("left shift");
		Seconds(1);
		Equal(ThirdPController.CharacterState.Running, tpc._characterState);
		InRange(Pos.z - z, 4f, 6.1f);
		InRange(he.energy, 7.8f, 8.2f);
		// Four more seconds empty the energy, which locks running and drops the state back to
		// Walking.
		Seconds(4.2f);
		InRange(he.energy, 0, 1);
		False(tpc.canRun);
		Equal(ThirdPController.CharacterState.Walking, tpc._characterState);
		bool lockedAtOne = false;
		// Running stays locked while energy refills. The loop records whether energy sits at
		// exactly 1 with running still locked, and stops when canRun returns, which must happen
		// above 1 within 240 frames.
		for (int i = 0; i < 240 && !tpc.canRun; i++) { Frame(); lockedAtOne |= he.energy == 1 && !tpc.canRun; }
		True(lockedAtOne && tpc.canRun && he.energy > 1);
		KeyUp("left shift"); KeyUp("w");
		Seconds(10);
		Equal(10, he.energy);
	}

	[Fact]
	public void JumpTakesOffAndLandsWithDustAndSound()
	{
		Level();
		KeyDown("space");
		float top = 0;
		// Releasing space after the first frame gives the shortest jump, which must peak between
		// 0.4 and 0.6 and land within 60 frames.
		for (int i = 0; i < 60; i++) { Frame(); KeyUp("space"); top = Math.Max(top, Pos.y); }
		InRange(top, 0.4f, 0.6f);
		Equal(0, Pos.y, 3);
		True(Heard("ladowanie") && GameObject.Find("kurz(Clone)") && !tpc.IsJumping());
	}

	[Fact]
	public void FlyHoversAtFlyingHeightAndEndsWithALandingSlide()
	{
		Level();
		Animator animator = player.GetComponent<Animator>();
		Tap("f");
		Seconds(2);
		// Flying holds a height of 2.5–3.1 and costs 2 to 4 energy over two seconds.
		InRange(Pos.y, 2.5f, 3.1f);
		Equal(ThirdPController.CharacterState.Flying, tpc._characterState);
		InRange(he.energy, 6, 8);
		True(animator.fly);
		float z = Pos.z;
		Tap("f");
		Seconds(2);
		Equal(0, Pos.y, 3);
		True(Pos.z - z > 3, "EndFly sends Slizg on touch-down");
		True(!animator.fly && Heard("ladowanie"));
	}

	[Fact]
	public void PunchHitsPunchablesInFrontWithinReach()
	{
		GameObject front = null;
		Level(() =>
		{
			foreach (string n in new[] { "far", "behind", "front" })
			{
				// front at z 2, behind at -2 and far at 8 test the reach and the facing. The
				// excavator at (3, 0, 8) is still expected in the log beside front.
				front = Foe(n, V(0, 0, n == "far" ? 8 : n == "front" ? 2 : -2), Worker);
				front.AddComponent<Robotnik>().activationRadius = 0;
			}
			GameObject digger = Foe("koparka", V(3, 0, 8));
			var k = digger.AddComponent<koparka>();
			k.activationRadius = 0;
			k.hit = digger.AddComponent<ParticleSystem>();
		});
		Tap("left ctrl");
		Seconds(0.6f);
		// Only the four foe names are kept, so other log entries don't matter; sorting removes any
		// dependence on the order of the hits.
		Equal(new[] { "front", "koparka" }, Log.Where(l => l == "front" || l == "koparka" || l == "behind" || l == "far").OrderBy(l => l));
		Equal(1, front.GetComponent<Robotnik>().hp);
		InRange(he.energy, 6, 7);
		Seconds(1);
		// As with the clip test, 4 energy refuses the punch, so hp stays at 1.
		he.energy = 4;
		Tap("left ctrl");
		Seconds(0.6f);
		Equal(1, front.GetComponent<Robotnik>().hp);
	}

	[Fact]
	public void SteepGroundBlocksJumpingSlowsAndPushesDownhill()
	{
		GameObject slope = null;
		Level(() =>
		{
			// The player stands on a flat floor that the ground ray (layer 11 only) does not see.
			Box("floor", V(0, -0.5f, 0), V(20, 1, 20));
			// Tilted 40 degrees, the surface has cos 40° ≈ 0.77 as its upright part, below the 0.8
			// bound checked on steepVector.y.
			slope = Box("slope", V(0, -6.81f, 0), V(20, 1, 20));
			slope.layer = 11;
			slope.transform.rotation = Quaternion.Euler(40, 0, 0);
		}, false);
		float y = Pos.y;
		Tap("space");
		Seconds(0.1f);
		False(tpc.IsJumping() || Pos.y > y, "took off");
		Seconds(0.4f);
		True(tpc.steepVector.y < 0.8f && tpc.runSpeed < 1 && tpc.walkSpeed < 0.5f);
		True(Math.Abs(Pos.z) > 0.5f, "pushed along the slope");
		// Levelling the slope restores runSpeed to 6 within two frames. Moving it off layer 11
		// then hides it from the ray, and the jump works again.
		slope.transform.rotation = Quaternion.identity;
		Frames(2);
		Equal(6, tpc.runSpeed);
		slope.layer = 0;
		Tap("space");
		Seconds(0.1f);
		True(tpc.IsJumping() && Pos.y > y, "jumps from ground the ray misses");
	}

	[Fact]
	public void CameraFollowsThePlayerUntilInactive()
	{
		Level();
		Hold("w", 1);
		Transform cam = Camera.main.transform;
		// The camera is expected 6 units behind and 3 above the player, aimed so that a point 1.5
		// above the feet lands at screen centre.
		True((cam.position - (Pos - player.transform.forward * 6 + Vector3.up * 3)).magnitude < 0.01f);
		Vector3 s = Camera.main.WorldToScreenPoint(Pos + Vector3.up * 1.5f);
		Equal(Screen.width / 2f, s.x, 1);
		Equal(Screen.height / 2f, s.y, 1);
		// active is static, so the finally block restores it even when an assertion throws;
		// otherwise later tests would start with a frozen camera.
		ThirdPCamera.active = false;
		try
		{
			Vector3 still = cam.position;
			Hold("w", 1);
			Equal(still, cam.position);
		}
		finally { ThirdPCamera.active = true; }
	}

	[Fact]
	public void FoodHealsOneTwoOrThreeUpToTen()
	{
		GameObject food = null;
		// The food sits just past the player on +x, where the d key is expected to reach it.
		Level(() => food = Thing("food", V(1.02f, 0.5f, 0), ObjType.EatSmall));
		he.health = 2;
		// Small, medium and big heal 1, 2 and 3: from 2 to 3, 5 and 8, then a big meal at 8 is
		// capped at 10. The same object is retyped each step, so eating is not expected to remove
		// it.
		foreach (var step in new[] { new { t = ObjType.EatSmall, h = 3 }, new { t = ObjType.EatMedium, h = 5 }, new { t = ObjType.EatBig, h = 8 }, new { t = ObjType.EatBig, h = 10 } })
		{
			food.GetComponent<InteractionObj>().type = step.t;
			Tap("d");
			Equal(step.h, he.health);
		}
	}

	[Fact]
	public void GlazyStunsObstacleKnocksBackWithCooldownHeavenStoneGoes()
	{
		GameObject stone = null;
		Level(() =>
		{
			Thing("belka", V(0, 0.5f, 1.5f), ObjType.ObstacleBig);
			Thing("glazy", V(-1, 0.5f, 0.2f), ObjType.Glazy);
			stone = new GameObject("heaven");
			Thing("stone", V(1.02f, 0.5f, 0.2f), ObjType.heavenStone).transform.parent = stone.transform;
		});
		Seconds(3);
		// a reaches the glazy on the left: one health lost and control taken, so holding w for 3.5
		// s leaves z at 0.
		Tap("a");
		Equal(9, he.health);
		False(tpc.isControllable);
		Hold("w", 3.5f);
		Equal(0, Pos.z, 3);
		KeyDown("w");
		Seconds(1);
		True(tpc.isControllable && Pos.z > 0.3f);
		// Walking into the beam costs one health and throws the player back past z -1. For the
		// next 3 s contact is free: health stays 8 and the player stops 0.4–0.51 in front of the
		// beam's near face.
		Seconds(3.5f);
		Equal(8, he.health);
		True(Pos.z < -1, "knocked back");
		Seconds(3);
		KeyUp("w");
		Equal(8, he.health);
		InRange(Pos.z, 0.4f, 0.51f);
		// The heaven stone on the right costs 0.1 health and is gone with its parent by the next
		// frame.
		Tap("d");
		Equal(7.9f, he.health, 3);
		Frame();
		False(stone);
	}

	[Fact]
	public void TrapHoldsThePlayerUntilJumpIsPressedTenTimes()
	{
		Level(() => Thing("wnyki", V(0, 0.5f, 1.5f), ObjType.Wnyki));
		Seconds(7);
		Hold("w", 1);
		Equal(9, he.health);
		False(tpc.isControllable);
		// UI.instance.text is expected to read 10 at first and 7 after three jumps. Ten presses
		// free the player, clear showtext and play the trap's sound.
		Contains(" 10 ", UI.instance.text);
		for (int i = 0; i < 3; i++) Tap("space");
		Contains(" 7 ", UI.instance.text);
		for (int i = 0; i < 7; i++) Tap("space");
		True(tpc.isControllable && !UI.instance.showtext && Heard("trzaskwnyk"));
	}

	[Fact]
	public void CarStunsSuperLosAndKillsAnyOtherPlayer()
	{
		GameObject car = null;
		Level(() => { car = new GameObject("auto"); car.transform.position = V(3, 0, 0); });
		// On the default player a car hit costs one health and about two seconds of control. Once
		// the player is renamed SuperLosUcieka, the same hit takes all health and logs KILL.
		player.SendMessage("HitByAuto", car.transform);
		Frame();
		Equal(9, he.health);
		False(tpc.isControllable);
		Seconds(2.1f);
		True(tpc.isControllable && Heard("klakson") && Heard("autoHit"));
		player.name = "SuperLosUcieka";
		player.SendMessage("HitByAuto", car.transform);
		Frame();
		Equal(0, he.health);
		Contains("KILL", Log);
	}

	[Fact]
	public void WaterSlowsHurtsUnderTheSurfaceAndLeavingRestores()
	{
		Level(() =>
		{
			GameObject water = Box("water", V(0, 1, 10), V(10, 2, 10), true);
			// The centre offset moves the trigger volume to span y -1 to 1 around z 10, so a
			// player standing at y 0 there is inside it.
			water.GetComponent<BoxCollider>().center = V(0, -1, 0);
			water.AddComponent<WaterDmg>();
			// The bank on layer 11 gives ground at y 1.5 at z 30, outside the water.
			Box("bank", V(0, 0.75f, 30), V(10, 1.5f, 10)).layer = 11;
		});
		Animator animator = player.GetComponent<Animator>();
		player.transform.position = V(0, 0, 10);
		Frame();
		True(animator.swimming);
		// Swimming halves realRunSpeed, from 6 to 3.
		Equal(3, tpc.realRunSpeed);
		// The kinematic stick enters and then leaves the trigger. The player must still be
		// swimming afterwards, so only the player's own exit may end swimming.
		GameObject stick = Box("stick", V(0, 0, 10), Vector3.one);
		stick.AddComponent<Rigidbody>().isKinematic = true;
		Frame();
		stick.transform.position = V(0, 0, 50);
		Frame();
		True(animator.swimming, "another body leaving the water");
		Seconds(4.1f);
		// About four seconds in the water cost two health, from 10 to 8.
		Equal(8, he.health);
		player.transform.position = V(0, 1.5f, 30);
		Frame();
		False(animator.swimming);
		Equal(6, tpc.realRunSpeed);
		// Ashore there is no damage. The last steps enter for one second and then leave sideways,
		// and the unchanged 8 shows that leaving stops the damage.
		Seconds(4);
		Equal(8, he.health);
		player.transform.position = V(0, 0, 10);
		Seconds(1);
		player.transform.position = V(20, 0, 10);
		Seconds(6);
		Equal(8, he.health);
	}

	[Fact]
	public void StandingStillStartsPooThenCostsHealth()
	{
		GameObject particles = null;
		Level(() =>
		{
			var poo = new GameObject("poo").AddComponent<PooScript>();
			poo.player = player.transform;
			poo.health = player.GetComponent<HealthEnergy>();
			poo.kupka = Scenes.Sound("kupka");
			poo.particles = particles = new GameObject("kupa");
			particles.AddComponent<ParticleSystem>();
		});
		// After 4.1 s of standing still the particles are active and playing, with no damage yet.
		// One more second costs one health with the kupka sound, and walking hides the particles
		// and stops the loss.
		Seconds(4.1f);
		True(particles.activeSelf && particles.particleSystem.isPlaying);
		Equal(10, he.health);
		Seconds(1);
		Equal(9, he.health);
		True(Heard("SuperLos: kupka"));
		Hold("w", 1);
		False(particles.activeSelf);
		Seconds(3);
		Equal(9, he.health);
	}

	[Fact]
	public void DeathRespawnsAtTheCheckpointOrStartsTryAgain()
	{
		GameObject race = null;
		Level(() =>
		{
			var mark = new GameObject("kierunek#1");
			mark.transform.position = V(0, 0, 20);
			Scenes.Child(mark.transform, "spawn").localPosition = V(2, 0, 0);
			race = Race(V(0, 0, 1000), mark).gameObject;
			// Walking forward crosses the checkpoint at z 3 and then the death trigger at z 6. The
			// player must reappear at the mark's spawn child: (0, 0, 20) plus (2, 0, 0) gives (2,
			// 0, 20).
			Box("check", V(0, 1, 3), V(4, 2, 1), true).AddComponent<TriggercheckPoint>();
			Box("death", V(0, 1, 6), V(4, 2, 1), true).AddComponent<SimpleTrigger>();
		});
		Hold("w", 4);
		True(Pos.x == 2 && Pos.z >= 20, "respawned at the checkpoint");
		// Dropping health to zero while the race exists respawns the player at that spot with full
		// health within a second.
		he.ModiffyHealth(-he.health);
		Seconds(1);
		Equal(10, he.health);
		True(tpc.enabled && !player.GetComponent<Animator>().dead);
		True(Vector3.Distance(Pos, V(2, 0, 20)) < 0.5f);
		// With the race gone, death instead logs KILL, disables control and plays the death clip,
		// and about 3 s later sets LOAD to 1.
		GameObject.Destroy(race);
		Frame();
		he.ModiffyHealth(-he.health);
		Seconds(1);
		Contains("KILL", Log);
		False(tpc.enabled);
		True(player.transform.Find("model").animation.IsPlaying("SuperLos_DEATH"));
		Equal(0, PlayerPrefs.GetInt("LOAD"));
		Seconds(3.1f);
		Equal(1, PlayerPrefs.GetInt("LOAD"));
	}

	[Fact]
	public void EventTriggerDropsItsBalesOneByOneAndRemovesThem()
	{
		var bales = new GameObject[2];
		Level(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				bales[i] = Thing("bela", V(2 * i, 5, 10), ObjType.ObstacleBig);
				// Each bale starts hidden, with its collider off and a kinematic body, so it hangs
				// at y 5 until the trigger releases it.
				bales[i].collider.enabled = false;
				bales[i].AddComponent<MeshRenderer>().enabled = false;
				bales[i].AddComponent<Rigidbody>().isKinematic = true;
			}
			var t = Box("trigger", V(0, 1, 3), V(4, 2, 1), true).AddComponent<EventTrigger>();
			// With delay 1 and interval 1, bale 0 falls about a second after the player enters and
			// bale 1 one interval later. DestroyAfter 4 removes both bales and the trigger.
			t.delay = 1; t.interval = 1; t.DestroyAfter = 4;
			t.SpadajaceBale = bales;
		});
		Seconds(2);
		Equal(5, bales[0].transform.position.y);
		Hold("w", 2);
		Seconds(0.9f);
		True(Heard("kloda") && bales[0].transform.position.y < 4.5f && bales[0].renderer.enabled);
		Equal(5, bales[1].transform.position.y);
		Seconds(1.5f);
		// Bale 0 rests at y 0.5, a unit box standing on ground at y 0.
		Equal(0.5f, bales[0].transform.position.y, 2);
		True(bales[1].transform.position.y < 4.5f);
		Seconds(3);
		False(bales[0] || bales[1] || GameObject.Find("trigger"));
	}

	[Fact]
	public void ZuczekChargesHurtsOnContactAndDiesAfterThreeHits()
	{
		GameObject bug = null;
		Level(() =>
		{
			bug = Foe("zuczek", V(0, 0, 8), "idle", "shoot");
			var z = bug.AddComponent<zuczek>();
			z.ani = bug.animation;
			z.idleAnim = Clip(bug, "idle"); z.shootAnim = Clip(bug, "shoot");
			// Even with walkSpeed 0.05 the bug is expected to come within 2 units inside 90 frames
			// and cost one health on contact.
			z.walkSpeed = 0.05f;
			z.patrol.Add(V(0, 0, 20));
		});
		float nearest = 8;
		for (int i = 0; i < 90; i++) { Frame(); nearest = Math.Min(nearest, bug.transform.position.z); }
		True(nearest < 2, "charged at the player");
		Equal(9, he.health);
		Contains(bug, GameLogic.instance.punchAble);
		// After three hits the bug does no more damage over 3 s, and its controller is off.
		Kill(bug, 3);
		float health = he.health;
		Seconds(3);
		Equal(health, he.health);
		False(bug.GetComponent<CharacterController>().enabled);
	}

	[Fact]
	public void MysliwyShootsWithAOneSecondDamageConeAndDiesAfterThreeHits()
	{
		GameObject hunter = null, cone = null;
		ParticleSystem shot = null;
		Level(() =>
		{
			hunter = Foe("mysliwy", V(0, 0, 5), "idle", "shoot", "walk", "dead");
			var m = hunter.AddComponent<Mysliwy>();
			m.idleAnim = Clip(hunter, "idle"); m.shootAnim = Clip(hunter, "shoot"); m.walkAnim = Clip(hunter, "walk"); m.deadAnim = Clip(hunter, "dead");
			m.Gunshot = shot = Scenes.Child(hunter.transform, "gun").gameObject.AddComponent<ParticleSystem>();
			Scenes.Child(shot.transform, "flash").gameObject.AddComponent<ParticleSystem>();
			m.FirePosition = shot.transform;
			m.GunSmoke = m.GunSmoke1 = Scenes.Prefab("smoke");
			m.shootSounds = new[] { Scenes.Sound("strzal") };
			cone = Thing("rangeCone", Vector3.zero, ObjType.ObstacleBig);
			cone.transform.parent = hunter.transform;
			// The cone is a child box 2.5 in front of the hunter's origin, so it covers the
			// player. Its collider is expected on only for about a second around each shot.
			cone.transform.localPosition = V(0, 1, 2.5f);
			cone.GetComponent<BoxCollider>().size = V(3, 2, 5);
		});
		// The first shot lands between 3.5 and 4.1 s, with at least 100 particles, the strzal
		// sound and one health lost.
		Seconds(3.5f);
		Equal(10, he.health);
		Seconds(0.6f);
		True(cone.collider.enabled && shot.particleCount >= 100 && Heard("strzal"));
		Equal(9, he.health);
		Seconds(1);
		False(cone.collider.enabled);
		// The next shot must switch the cone on again within 300 frames.
		for (int i = 0; i < 300 && !cone.collider.enabled; i++) Frame();
		True(cone.collider.enabled);
		Kill(hunter, 3);
		True(hunter.animation.IsPlaying("dead"));
		// After death the particle count stays the same over 4 s, so no further shots are fired.
		int shots = shot.particleCount;
		Seconds(4);
		Equal(shots, shot.particleCount);
		False(cone.collider.enabled);
	}

	[Fact]
	public void KoparkaChasesAttacksAndAfterThreeHitsStartsItsCutScene()
	{
		GameObject digger = null, smoke = null;
		CutScene cs = null;
		Level(() =>
		{
			digger = Foe("koparka", V(0, 0, 20), "lopata", "lopata2");
			digger.animation.clip = Clip(digger, "lopata");
			var k = digger.AddComponent<koparka>();
			k.AttackAnim = digger.animation;
			k.hit = digger.AddComponent<ParticleSystem>();
			k.particle = smoke = new GameObject("smoke");
			smoke.SetActive(false);
			k.cs = cs = new GameObject("cutscene").AddComponent<CutScene>();
		});
		Seconds(4);
		// Starting at z 20, the excavator stops 9.9–10.6 from the player, logs atak and costs one
		// health.
		InRange(digger.transform.position.z, 9.9f, 10.6f);
		Contains("atak", Log);
		Equal(9, he.health);
		Kill(digger, 3);
		// Three hits show the smoke object and play lopata2. About 2 s later the cut scene is
		// expected to be invoking Preparation, with no further damage.
		True(smoke.activeSelf && digger.animation.IsPlaying("lopata2"));
		Seconds(2.1f);
		True(cs.IsInvoking("Preparation"));
		Equal(9, he.health);
	}

	[Fact]
	public void RobotnikComesSwingsAndDiesAfterTwoHits()
	{
		GameObject worker = null;
		Level(() =>
		{
			worker = Foe("robotnik", V(0, 0, 10), Worker);
			worker.AddComponent<Robotnik>();
		});
		Seconds(0.5f);
		float z = worker.transform.position.z;
		// A near-zero timeScale freezes the walk over 30 frames, which shows the movement scales
		// with deltaTime and not with frame count.
		Time.timeScale = 0.0001f;
		Frames(30);
		Equal(z, worker.transform.position.z, 2);
		Time.timeScale = 1;
		Seconds(4);
		// The worker stops 0.99–1.5 from the player and one swing costs one health. Two hits are
		// needed for the death clip, after which there is no more damage.
		InRange(worker.transform.position.z, 0.99f, 1.5f);
		Equal(9, he.health);
		Kill(worker, 1);
		False(worker.animation.IsPlaying("Robotnik_Death"));
		Kill(worker, 1);
		True(worker.animation.IsPlaying("Robotnik_Death"));
		Seconds(4);
		Equal(9, he.health);
	}

	[Fact]
	public void DzikSleepsWakesWithTimeBonusAttacksAndCriesWhenBeaten()
	{
		GameObject boar = null, arrow = null, tears = null;
		CutScene cs = null;
		Fastener race = null;
		Level(() =>
		{
			boar = Foe("dzik", V(0, 0, 35), "Dzik_Idle", "Dzik_Walk", "Dzik_kima", "Dzik_DostajeWpape", "Dzik_Attack1", "Dzik_Attack2", "Dzik_placze", "Dzik_Wstaje");
			var d = boar.AddComponent<Dzik>();
			d.arrow = arrow = new GameObject("arrow");
			d.Lzy = new[] { tears = new GameObject("lzy") };
			boar.AddComponent<InitCutScene>().cs = cs = new GameObject("cutscene").AddComponent<CutScene>();
			var mark = new GameObject("kierunek#1");
			mark.transform.position = V(0, 0, 5000);
			race = Race(Vector3.zero, mark);
		});
		Seconds(3);
		// Far away, the boar does not move, the arrow shows and the tears stay hidden.
		Equal(35, boar.transform.position.z);
		True(arrow.activeSelf && !tears.activeSelf);
		Hold("w", 4);
		Seconds(8);
		False(arrow.activeSelf);
		True(race.time > 50, "30 s bonus on waking");
		True(Vector3.Distance(boar.transform.position, Pos) < 1.4f && he.health < 10);
		player.transform.position = V(0, 0, -10);
		// Four hits, two frames apart, show the tears and disable the controller. InitCutScene
		// then has Preparation invoking about 2 s later.
		for (int i = 0; i < 4; i++) { Frames(2); boar.SendMessage("KillMe"); }
		True(tears.activeSelf && !boar.GetComponent<CharacterController>().enabled);
		Seconds(2.1f);
		True(cs.IsInvoking("Preparation"));
	}

	[Fact]
	public void BandziorAndPijakThrowAtThePlayerPijakDiesAfterTwoHits()
	{
		GameObject drunk = null;
		Level(() =>
		{
			foreach (string n in new[] { "orzech", "butelka" })
			{
				// The nut thrower stands at x -2 and the bottle thrower at 2.5, both 4 ahead. Each
				// gets a prefab missile with a small box collider and a body.
				GameObject missile = Scenes.Prefab(n), foe = Foe(n, V(n == "orzech" ? -2 : 2.5f, 0, 4), "throw", "run", "idle", "Pijak_Death");
				missile.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
				missile.AddComponent<Rigidbody>();
				if (n == "orzech") { var b = foe.AddComponent<Bandzior>(); b.nut = missile; b.stationany = true; }
				else
				{
					var p = (drunk = foe).AddComponent<Pijak>();
					p.nut = missile;
					p.prawareka = Scenes.Child(foe.transform, "reka");
					p.prawareka.localPosition = V(0.5f, 1.5f, 0);
				}
				// Each clip field takes the clip named after it without Anim; for example
				// throwAnim gets throw.
				foreach (string f in new[] { "throwAnim", "runAnim", "idleAnim" }) Set(foe.GetComponents<MonoBehaviour>()[0], f, Clip(foe, f.Replace("Anim", "")));
			}
		});
		GameObject nut = null, bottle = null;
		float nutNear = 9, bottleNear = 9;
		Quaternion spin = Quaternion.identity;
		for (int i = 0; i < 150; i++)
		{
			Frame();
			// The bottle's rotation is recorded when the bottle first appears, so a different
			// rotation later shows it spins in flight. Both distances are measured to a point one
			// unit above the player's feet.
			if (!bottle && (bottle = GameObject.Find("butelka(Clone)"))) spin = bottle.transform.rotation;
			nut = nut ?? GameObject.Find("orzech(Clone)");
			if (nut) nutNear = Math.Min(nutNear, Vector3.Distance(nut.transform.position, Pos + Vector3.up));
			if (bottle) bottleNear = Math.Min(bottleNear, Vector3.Distance(bottle.transform.position, Pos + Vector3.up));
		}
		True(nutNear < 1 && bottleNear < 1, "thrown at the player");
		NotEqual(spin, bottle.transform.rotation);
		Kill(drunk, 1);
		False(drunk.animation.IsPlaying("Pijak_Death"));
		Kill(drunk, 1);
		True(drunk.animation.IsPlaying("Pijak_Death"));
		// Six seconds later the nut clone still exists but the bottle clone is gone.
		Seconds(6);
		NotNull(GameObject.Find("orzech(Clone)"));
		Null(GameObject.Find("butelka(Clone)"));
	}

	[Fact]
	public void MenuObjectsAnswerThePointerPageLinkOpensAndQuits()
	{
		Build(() =>
		{
			Scenes.MainMenu();
			Box("link", V(0, -2, 10), Vector3.one).AddComponent<PageLink>().link = "http://example.org";
		});
		Frames(2);
		Action<string> point = name =>
		{
			Vector3 s = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
			// WorldToScreenPoint counts y from the bottom, and the flip gives the top-origin y
			// that these pointer calls take here; the mouse-down and mouse-up calls below flip it
			// the same way.
			MoveMouse(s.x, Screen.height - s.y);
			Frame();
		};
		Animation buty = GameObject.Find("Buty").animation, gnojek = GameObject.Find("Gnojek").animation;
		point("Buty");
		True(buty.IsPlaying("Buty_anim"));
		point("Gnojek");
		False(buty.isPlaying);
		True(gnojek.IsPlaying("gnojekSkacze"));
		MoveMouse(5, 5);
		Frame();
		True(gnojek.IsPlaying("gnojekIdle"));
		point("link");
		Vector3 m = Input.mousePosition;
		MouseDown(m.x, Screen.height - m.y);
		Frame();
		// The link acts only on release: the press alone requests nothing, and the release both
		// opens the page and requests quit.
		False(QuitRequested);
		MouseUp(m.x, Screen.height - m.y);
		Frame();
		Contains("http://example.org", OpenedUrls);
		True(QuitRequested);
	}

	[Fact]
	public void CollisionCreatorMakesAWallColliderPerMaterialRemoveNodeShiftsIds()
	{
		CollisionCreator walls = null;
		var ice = new PhysicMaterial("lod");
		Level(() =>
		{
			walls = new GameObject("walls").AddComponent<CollisionCreator>();
			walls.transform.position = V(0, 0, 1);
			walls.height = 3;
			// Four corners of a 10 by 6 rectangle. Branches 0–1 and 2–3 use ice, and branch 1–2
			// uses the default material.
			foreach (var v in new[] { V(-5, 0, 3), V(5, 0, 3), V(5, 0, -3), V(-5, 0, -3) })
				walls.listOfNodes.Add(new CollisionNode(v));
			walls.listOfBranches.Add(new CollisionBranch(0, 1) { physicMaterial = ice });
			walls.listOfBranches.Add(new CollisionBranch(1, 2));
			walls.listOfBranches.Add(new CollisionBranch(2, 3) { physicMaterial = ice });
		});
		// Generating twice must still leave one collider per material, two in all and not four.
		walls.Generate(false, true);
		walls.Generate(false, true);
		MeshCollider[] made = walls.GetComponentsInChildren<MeshCollider>();
		Equal(2, made.Length);
		MeshCollider icy = made.Single(c => c.sharedMaterial == ice);
		// The ice collider merges both icy walls, each a quad of 4 vertices and two triangles. The
		// second wall's indices are shifted by 4: 0,1,2,2,1,3 becomes 4,5,6,6,5,7.
		Equal(8, icy.sharedMesh.vertices.Length);
		Equal(new[] { 0, 1, 2, 2, 1, 3, 4, 5, 6, 6, 5, 7 }, icy.sharedMesh.triangles);
		Equal(3, icy.bounds.max.y, 3);
		RaycastHit hit;
		True(Physics.Raycast(V(0, 1, 0), Vector3.forward, out hit, 10));
		Equal(icy, hit.collider);
		Equal(3, hit.distance, 3);
		Hold("w", 3);
		// Walking stops at z 2.45–2.51, short of the wall that the ray met at distance 3.
		InRange(Pos.z, 2.45f, 2.51f);
		// Removing node 1 logs the attempt and leaves 3 nodes. The branches stay, and only IDs
		// above the removed one drop by one: (0,1), (1,2), (2,3) become (0,1), (1,1), (1,2).
		walls.RemoveNode(1);
		Contains(Log, l => l.Contains("proba usuniecia"));
		Equal(3, walls.listOfNodes.Count);
		Equal(new[] { 0, 1, 1, 1, 1, 2 }, walls.listOfBranches.SelectMany(b => new[] { b.startID, b.stopID }));
	}

	[Fact]
	public void AutoDestroyTimesOnAndOffScreenAutomovePullsTowardThePlayer()
	{
		GameObject seen = null, hidden = null, apple = null;
		Level(() =>
		{
			foreach (float x in new[] { -2f, 2f })
			{
				var holder = new GameObject("holder");
				holder.transform.position = V(x, 1, 10);
				GameObject r = Scenes.Child(holder.transform, "mesh").gameObject;
				r.AddComponent<MeshRenderer>();
				r.AddComponent<autoDestroy>();
				if (x < 0) seen = holder; else hidden = holder;
			}
			apple = Box("apple", V(10, 10, 0), Vector3.one * 0.2f);
			apple.AddComponent<Rigidbody>();
			apple.AddComponent<automove>();
		});
		// The holder at x -2 stays in view and logs visible. The other is moved behind the camera,
		// logs invisible and is removed about 3 s later. The visible one lasts until about 20 s,
		// and in both cases the whole holder goes, not just the child carrying autoDestroy.
		True(seen.GetComponentInChildren<MeshRenderer>().isVisible);
		Contains("visible", Log);
		hidden.transform.position = V(2, 1, -20);
		Frame();
		Contains("invisible", Log);
		// automove pulls the apple toward the player at the origin: after one frame both its x and
		// its x velocity have already dropped. It later rests at y 0.1, half its 0.2 size above
		// the ground.
		True(apple.transform.position.x < 10 && apple.rigidbody.velocity.x < 0);
		Seconds(2.9f);
		True(hidden);
		Seconds(0.2f);
		False(hidden);
		Equal(0.1f, apple.transform.position.y, 2);
		Seconds(17);
		False(seen);
	}
}
