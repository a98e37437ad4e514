/*
 * Builds whole levels from the shared Scenes pieces and plays them through the engine: Play
 * registers the scenes and loads the first level, Enter moves the hero or another object into a
 * trigger, and Engine.Seconds, Frames and Tap drive time and keys. Checks go through LevelLogic
 * variables, UI.instance, active flags, prefs and the loaded scene name. Each builder writes the
 * objects it makes into the test's locals and fields and runs again on every reload, so after a
 * reload those names refer to the new objects. Dispose resets the static cutscene flag and active
 * cage before the base clears the engine.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Cutscenes, level logic, cages, the race, the chase, the bonus level and level exits.
public class LevelTests : GameTest
{
	GameObject player, logic;

	public override void Dispose()
	{
		UI.cutsceneRunning = false;
		Klatka.activeCage = -1;
		base.Dispose();
	}

	// Registers MainMenu (0), each named level built from the shared pieces plus build, then "Next",
	// and loads the first level.
	void Play(Action build, params string[] levels)
	{
		// With levels Bonus_menu and Bonus, for example, MainMenu is 0, Bonus_menu 1, Bonus 2 and
		// Next 3; index 1, the first named level, is loaded and run one frame.
		Engine.AddScene("MainMenu", () => { });
		foreach (string name in levels)
			Engine.AddScene(name, () =>
			{
				Scenes.MainCamera().AddComponent<TiltShift>();
				Scenes.Ground();
				logic = Scenes.GameLogicBlock();
				Scenes.Loader();
				player = Scenes.Player(Vector3.zero);
				// build runs after the shared pieces, so player and logic already hold this load's
				// objects.
				build();
			});
		Engine.AddScene("Next", () => Scenes.MainCamera());
		Engine.LoadScene(1);
		Engine.Frames(1);
	}

	T Logic<T>() where T : LevelLogic
	{
		GameObject ll = logic.transform.Find("LevelLogic").gameObject;
		// Any LevelLogic5 on the block's LevelLogic child is destroyed at once, before T is added.
		Object.DestroyImmediate(ll.GetComponent<LevelLogic5>());
		return ll.AddComponent<T>();
	}

	static GameObject Box(string name, Vector3 at)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	static GameObject Off(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	// The player (or another mover) leaves every trigger, then steps into this one: the engine sends
	// the trigger messages.
	void Enter(GameObject trigger, GameObject who = null)
	{
		Transform t = (who ?? player).transform;
		// Because every trigger is left first, the same trigger can be entered twice in a row, as
		// the cutscene test does.
		t.position += Vector3.up * 1000;
		Engine.Frames(1);
		t.position = trigger.transform.position;
		Engine.Frames(1);
	}

	// The child the hero carries: an idle player with its animation.
	static GameObject Kid()
	{
		var kid = new GameObject("dzieciak");
		kid.AddComponent<Animation>();
		kid.AddComponent<IdlePlayer>();
		return kid;
	}

	static Path PathOf(Transform parent, params Vector3[] nodes)
	{
		Transform t = new GameObject("path").transform;
		t.parent = parent;
		Path path = t.gameObject.AddComponent<Path>();
		// Each node becomes a child of the path object, in the order given.
		foreach (Vector3 n in nodes) Scenes.Child(t, "node").position = n;
		return path;
	}

	// A cutscene frame: the camera runs along x at height 5 while looking at a target 10 ahead.
	static Frame Shot(Transform parent, string key, float z)
	{
		Frame f = Scenes.Child(parent, "Frame").gameObject.AddComponent<Frame>();
		f.KeyTextToShow = key;
		f.avatar = AvatarM.Dzieciak;
		// With camSpeed 2 the camera covers about 2 units a second, which the cutscene test
		// checks.
		f.camSpeed = 2;
		f.cameraPath = PathOf(f.transform, new Vector3(0, 5, z), new Vector3(10, 5, z)).transform;
		f.targetPath = PathOf(f.transform, new Vector3(0, 0, z + 10), new Vector3(10, 0, z + 10)).transform;
		return f;
	}

	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

	static string Text(string key) { return TextManager.GetText(key); }

	[Fact]
	public void CutSceneChecksFadesRunsFramesEndsAndLoadsTheNextLevel()
	{
		CutScene cs = null, cs2 = null;
		InitCutScene init = null;
		GameObject box = null, kid = null, rock1 = null, rock2 = null, los1 = null, los2 = null, car = null;
		Play(() =>
		{
			// The cutscene box sits 20 ahead; it starts only once gate is 1, and it sets started
			// and ended as it runs and ends.
			GameObject o = Box("CutScene", new Vector3(0, 0, 20));
			cs = o.AddComponent<CutScene>();
			cs.activateByTrigger = true;
			cs.toCheck = new[] { new LogicVariable { name = "gate", value = 1 } };
			cs.toSetOnStart = new LogicVariable { name = "started", value = 1 };
			cs.toSetOnEnd = new LogicVariable { name = "ended", value = 1 };
			cs.frames = new[] { Shot(o.transform, "CUT_2_3", 0), Shot(o.transform, "CAGE_WARNING", 20) };
			box = new GameObject("box");
			cs.ObjectsToMove = new[] { box };
			// The box is moved to (5, 0, 5) when the cutscene starts.
			cs.ObjectsStartPosition = new[] { Scenes.Child(o.transform, "start") };
			cs.ObjectsStartPosition[0].position = new Vector3(5, 0, 5);
			var b = o.AddComponent<Beahaviour>();
			b.los = player;
			b.dzieciak = kid = Kid();
			b.dzieciaknaramieniu = Scenes.Clip("naramieniu", 1, WrapMode.Loop);
			b.kamienprzed = rock1 = new GameObject("rock1");
			b.kamienpo = rock2 = Off("rock2");
			var l4 = o.AddComponent<levelLogic4>();
			Engine.Set(l4, "los1", los1 = new GameObject("los1"));
			Engine.Set(l4, "los2", los2 = Off("los2"));
			Engine.Set(l4, "car", car = Off("car"));

			GameObject o2 = new GameObject("CutScene2");
			cs2 = o2.AddComponent<CutScene>();
			cs2.endLevel = true;
			// The second cutscene ends the level and is started by InitCutScene rather than a
			// trigger.
			cs2.frames = new[] { Shot(o2.transform, "", 40) };
			init = o2.AddComponent<InitCutScene>();
			init.cs = cs2;
		}, "Level1");
		Transform cam = Camera.main.transform;
		var controller = player.GetComponent<ThirdPController>();

		Enter(cs.gameObject);
		// Without gate set, entering does nothing: after 3.5 s no cutscene runs and the box has
		// not moved.
		Engine.Seconds(3.5f);
		Assert.False(UI.instance.cutScene);
		Assert.Equal(Vector3.zero, box.transform.position);

		LevelLogic.SetVariable(new LogicVariable { name = "gate", value = 1 });
		// With gate set, the screen fades first; the cutscene is running three seconds later.
		Enter(cs.gameObject);
		Assert.False(cam.GetComponent<CameraFade>().FadeComplete);
		Engine.Seconds(3);
		Assert.Equal(new Vector3(5, 0, 5), box.transform.position);
		Assert.True(LevelLogic.CheckVariable("started".GetHashCode(), 1));
		Assert.True(UI.instance.cutScene && UI.cutsceneRunning && UI.instance.showtext);
		Assert.Equal(Text("CUT_2_3"), UI.instance.text);
		Assert.Equal(AvatarM.Dzieciak, UI.instance.avatar);
		Assert.False(player.GetComponent<ThirdPCamera>().enabled || controller.isControllable);
		float x = cam.position.x;
		Engine.Seconds(1);
		Assert.InRange(cam.position.x - x, 1.5f, 2.5f);
		Assert.Equal(5, cam.position.y, 2);

		// The first Space tap leaves the first frame showing; a tap a second later moves to the
		// second frame, whose camera path lies at z 20.
		Engine.Tap("space");
		Assert.Equal(Text("CUT_2_3"), UI.instance.text);
		Engine.Seconds(1);
		Engine.Tap("space");
		Assert.Equal(Text("CAGE_WARNING"), UI.instance.text);
		Assert.Equal(20, cam.position.z, 2);
		// The last tap ends the scene: three seconds on, ended is set, control returns, and
		// Beahaviour and levelLogic4 have moved the kid onto the neck bone and swapped their
		// objects.
		Engine.Tap("space");
		Engine.Seconds(3);
		Assert.True(LevelLogic.CheckVariable("ended".GetHashCode(), 1));
		Assert.False(UI.instance.cutScene || UI.cutsceneRunning || UI.instance.showtext);
		Assert.True(player.GetComponent<ThirdPCamera>().enabled && controller.isControllable);
		Assert.Equal(player.transform.Find("model/Root/Hips/Spine/Spine1/Spine2/Neck"), kid.transform.parent);
		Assert.True(kid.animation.IsPlaying("naramieniu"));
		Assert.True(!rock1.activeSelf && rock2.activeSelf && !los1.activeSelf && los2.activeSelf && car.activeSelf);

		Engine.Seconds(3.1f);
		// The second cutscene fades out within 1.9 s, fades back in by 2.1 s, shows its frame, and
		// its final Space loads Next because it ends the level.
		init.StartScene();
		Engine.Seconds(1.9f);
		Assert.True(cam.GetComponent<CameraFade>().FadeComplete);
		Engine.Seconds(0.2f);
		Assert.False(cam.GetComponent<CameraFade>().FadeComplete);
		Engine.Seconds(3);
		Assert.True(UI.instance.cutScene);
		Engine.Seconds(2);
		Engine.Tap("space");
		Engine.Seconds(3);
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void LevelLogicCarriesTheChildSwapsBagsAndReplaysSaves()
	{
		LevelLogic1 l1 = null;
		GameObject kid = null, rock1 = null, rock2 = null;
		Transform drop = null;
		Play(() =>
		{
			l1 = Logic<LevelLogic1>();
			l1.los = player;
			l1.dzieciak = kid = Kid();
			l1.dzieciaknaramieniu = Scenes.Clip("naramieniu", 1, WrapMode.Loop);
			l1.pozycjaDzieciakaPoZejsciu = drop = new GameObject("drop").transform;
			drop.position = new Vector3(3, 0, 3);
			l1.kamienprzed = rock1 = new GameObject("rock1");
			l1.kamienpo = rock2 = Off("rock2");
		}, "Level1");
		Transform cape = player.transform.Find("model/Root/Hips/Spine/Spine1/Spine2/PelerynaBase");
		// DzieciakNaRamie 1 hangs the kid on the cape bone and plays its clip; DzieciakZRamienia 1
		// sets it down at the drop point and removes the clip.
		LevelLogic.SetVariable(new LogicVariable { name = "DzieciakNaRamie", value = 1 });
		Assert.Equal(cape, kid.transform.parent);
		Assert.True(kid.animation.IsPlaying("naramieniu") && !rock1.activeSelf && rock2.activeSelf);
		LevelLogic.SetVariable(new LogicVariable { name = "DzieciakZRamienia", value = 1 });
		Assert.Null(kid.transform.parent);
		Near(drop.position, kid.transform.position);
		Assert.Null(kid.animation["naramieniu"]);

		int[] saved = LevelLogic.GetSaveData();
		// The reload rebuilds the level and the builder reassigns kid, rock1, rock2 and drop, so
		// the checks below are on the new objects, which LoadState brings to the saved state.
		Engine.LoadScene(1);
		Assert.True(rock1.activeSelf && !rock2.activeSelf);
		LevelLogic.LoadState(saved);
		Assert.True(!rock1.activeSelf && rock2.activeSelf);
		Assert.Null(kid.transform.parent);
		Near(drop.position, kid.transform.position);

		// LevelLogic2: nuts pick the bag, the goal brings the fly's text and the bird; O cycles bags.
		LevelLogic2 l2 = null;
		GameObject bird = null;
		Engine.Reset();
		Play(() =>
		{
			l2 = Logic<LevelLogic2>();
			l2.bags = new[] { Scenes.Prefab("bag1"), Scenes.Prefab("bag2"), Scenes.Prefab("bag3") };
			l2.bird = bird = Off("bird");
		}, "Level2");
		cape = player.transform.Find("model/Root/Hips/Spine/Spine1/Spine2/PelerynaBase");
		// Three nuts give no bag, four give bag2 on the cape, and ten give bag3 with the old bag
		// gone from the cape, koniec set to 100, the bird on and the fly's text.
		l2.PickedNuts = 3;
		Assert.Null(l2.currentBag);
		l2.PickedNuts = 4;
		Assert.Equal("bag2(Clone)", l2.currentBag.name);
		Assert.Equal(cape, l2.currentBag.transform.parent);
		l2.PickedNuts = 10;
		Engine.Frames(1);
		Assert.Equal("bag3(Clone)", l2.currentBag.name);
		Assert.Single(cape.Cast<Transform>());
		Assert.True(LevelLogic.CheckVariable("koniec".GetHashCode(), 100) && bird.activeSelf);
		Assert.Equal(Text("CUT_2_3"), UI.instance.text);
		Assert.Equal(AvatarM.Mucha, UI.instance.avatar);
		// From bag3 the next tap of O gives bag1.
		Engine.Tap("o");
		Assert.Equal("bag1(Clone)", l2.currentBag.name);
		Engine.Tap("o"); Engine.Tap("o"); Engine.Tap("o");
		Assert.Equal("bag3(Clone)", l2.currentBag.name);
		// The nut count is saved under the hash of orzechy.
		LevelLogic.LoadState(new[] { "orzechy".GetHashCode(), 5 });
		Assert.Equal(5, l2.PickedNuts);

		// LevelLogic5 keeps level 1's variables and does nothing with them.
		Engine.Reset();
		Play(() => { }, "Level5");
		// LevelLogic5 takes a level-one variable without logging an error.
		LevelLogic.SetVariable(new LogicVariable { name = "DzieciakNaRamie", value = 1 });
		Assert.True(LevelLogic.CheckVariable("DzieciakNaRamie".GetHashCode(), 1));
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void PunchesFreeCagesOnceAndTheThirteenthStartsTheEndCutScene()
	{
		LevelLogic3 l3 = null;
		CutScene end = null;
		GameObject gate = null;
		var cages = new Klatka[13];
		Play(() =>
		{
			l3 = Logic<LevelLogic3>();
			var race = player.AddComponent<Fastener>();
			// A race with one distant checkpoint and 999 seconds, so it neither ends nor fails
			// during the test.
			race.time = 999;
			race.kierunki = new[] { new GameObject("kierunek#1") };
			race.kierunki[0].transform.position = new Vector3(0, 0, 500);
			race.model = Off("stone");
			for (int i = 0; i < 13; i++)
			{
				// Cage i stands at z 2+20i: 2, 22 and so on up to 242.
				GameObject c = Box("klatka" + i, new Vector3(0, 0, 2 + 20 * i));
				var a = c.AddComponent<Animation>();
				a.clip = Scenes.Clip("klatka", 2);
				a.playAutomatically = false;
				cages[i] = c.AddComponent<Klatka>();
				cages[i].id = i;
			}
			Engine.Set(player.AddComponent<CageHunter>(), "klatki", cages.Select(c => c.transform).ToList());
			gate = Box("gate", new Vector3(5, 0, 0));
			// The gate opens only with 13 cages freed.
			gate.AddComponent<Cage>().alreadyCollectedCagesShouldBe = 13;
			Transform holder = new GameObject("CutScene#end").transform;
			end = Scenes.Child(holder, "CutScene").gameObject.AddComponent<CutScene>();
			end.frames = new[] { Shot(end.transform, "", 0) };
		}, "Level6");
		Engine.Frames(2);
		Assert.Empty(GameLogic.instance.punchAble);
		Assert.Same(cages[5], GameLogic.instance.klatki[5]);
		// From the origin only the first eight cages, up to 142 away, are listed; 162 is not.
		Assert.Equal(new[] { 2, 22, 42, 62, 82, 102, 122, 142 }, CageHunter.instance.distList);

		Enter(cages[0].gameObject);
		Engine.Seconds(1);
		// A left ctrl punch with the hero standing in cage 0's trigger frees it; a second punch
		// leaves free at 1.
		Engine.Tap("left ctrl");
		Engine.Seconds(1);
		Assert.Equal(1, l3.free);
		Assert.True(cages[0].animation.IsPlaying("klatka"));
		Engine.Seconds(1);
		Engine.Tap("left ctrl");
		Engine.Seconds(1);
		Assert.Equal(1, l3.free);
		// From z 2, with cage 0 freed, seven distances remain.
		Assert.Equal(7, CageHunter.instance.distList.Count);

		Enter(gate);
		Assert.Equal(Text("CAGE_WARNING"), UI.instance.text);
		Assert.True(gate.activeSelf);

		// A save replays the other twelve cages.
		for (int i = 1; i < 13; i++) LevelLogic.SetVariable(new LogicVariable { name = "Klatka" + i, value = 1 });
		Assert.Equal(13, l3.free);
		// With all 13 free the end cutscene starts within 3.1 s, and after it the gate deactivates
		// on entry.
		Engine.Seconds(3.1f);
		Assert.True(UI.instance.cutScene);
		Enter(gate);
		Assert.False(gate.activeSelf);
	}

	[Fact]
	public void RaceCheckpointsResetTimeStonesFallAndTimeOutReloads()
	{
		Fastener race = null;
		GameObject[] cps = null;
		GameObject stone = null, bird = null, death = null, switcher = null, on = null, off = null;
		Play(() =>
		{
			race = player.AddComponent<Fastener>();
			// Twenty seconds on the clock and 21 checkpoints at x 200, 400 and on up to 4200, each
			// with a spawn point 5 up and 10 back.
			race.time = 20;
			race.tlo = Scenes.Blank("tlo");
			race.model = stone = Off("stone");
			race.kierunki = cps = new GameObject[21];
			for (int k = 0; k < cps.Length; k++)
			{
				cps[k] = Box("kierunek#" + (k + 1), new Vector3(200 + 200 * k, 0, 0));
				Scenes.Child(cps[k].transform, "spawn").localPosition = new Vector3(0, 5, -10);
			}
			// Only the first checkpoint has TriggercheckPoint, and death returns the hero to its
			// spawn: x 200, z -10.
			cps[0].AddComponent<TriggercheckPoint>();
			Engine.Set(new GameObject("bird switch").AddComponent<enableBird>(), "bird", bird = Off("bird"));
			death = Box("death", new Vector3(0, 0, -50));
			death.AddComponent<SimpleTrigger>().triggerType = TriggerType.Death;
			switcher = Box("switch", new Vector3(0, 0, 50));
			var co = switcher.AddComponent<checkpoint_off>();
			co.checkpoint = on = Off("on");
			co.checkpoint1 = off = new GameObject("off");
		}, "Level2");
		var controller = player.GetComponent<ThirdPController>();
		Engine.Frames(10);
		// An arrow angle of 90 goes with the first checkpoint lying straight along x from the
		// hero.
		Assert.Equal(90, GameLogic.instance.ArrowAngle(), 1);
		Assert.InRange(race.time, 19, 20);

		for (int k = 0; k < cps.Length; k++)
		{
			if (k == 0) Enter(cps[0]);
			else
			{
				// Later checkpoints are reached by standing 20 short of them.
				player.transform.position = cps[k].transform.position + new Vector3(0, 0, -20);
				Engine.Frames(1);
			}
			// The count stops at 20, so the 21st adds nothing; each checkpoint resets the clock to
			// 45 s, except the 19th (100 s) and the 20th (240 s).
			Assert.Equal(Math.Min(k + 1, 20), race.getCheckpoint());
			Assert.Equal(k == 18 ? 100 : k == 19 ? 240 : 45, race.time, 1);
			if (k == 0) Assert.Equal(90, GameLogic.instance.ArrowAngle(), 1);
		}
		Engine.Frames(1);
		Assert.True(bird.activeSelf);
		GameLogic.points = 7;

		Enter(death);
		Assert.Equal(200, player.transform.position.x, 1);
		Assert.Equal(-10, player.transform.position.z, 1);
		Enter(switcher);
		Assert.True(on.activeSelf && !off.activeSelf);

		// The last checkpoint left 45 s: the stone falls and warns at 16 s, is gone by 26 s, and
		// at 46 s the time has run out.
		Engine.Seconds(16);
		Assert.True(stone.activeSelf);
		Assert.Equal(Text("STONE_WARNING"), UI.instance.text);
		Engine.Seconds(10);
		Assert.False(stone.activeSelf || UI.instance.showtext);
		Engine.Seconds(20);
		Assert.NotNull(Engine.OnScreen(Text("MISSION_FAILED")));
		Assert.False(controller.enabled);
		Fastener old = race;
		// Five seconds after failing the level reloads: the builder makes a new Fastener, and
		// points are back to 0 from 7.
		Engine.Seconds(5);
		Assert.NotSame(old, race);
		Assert.Equal(0, GameLogic.points);
	}

	[Fact]
	public void ChaseFollowsThePathWithLanesApplesObstaclesAndTheCar()
	{
		LosUcieka run = null;
		Transform car = null;
		GameObject apple = null, log = null, hint = null, horse = null, onLos = null, crash = null, chaser = null, los = null, los1 = null, car2 = null, chase = null;
		Play(() =>
		{
			player.name = "SuperLosUcieka";
			Object.DestroyImmediate(player.GetComponent<ThirdPCamera>());
			player.GetComponent<ThirdPController>().isControllable = false;
			player.GetComponent<ThirdPController>().bUciekinier = true;
			var a = player.AddComponent<Animation>();
			a.clip = Scenes.Clip("naKonia", 1);
			a.playAutomatically = false;
			run = player.AddComponent<LosUcieka>();
			// The run path goes straight along z through 0, 30 and 60; the car starts 3 behind.
			run.sciezka = PathOf(null, Vector3.zero, new Vector3(0, 0, 30), new Vector3(0, 0, 60));
			run.auto = car = new GameObject("auto").transform;
			car.position = new Vector3(0, 0, -3);
			apple = Box("jablko", new Vector3(0, 0, 5));
			apple.AddComponent<InteractionObj>().type = InteractionObj.ObjType.EatSmall;
			log = Box("kloda", new Vector3(0, 0, 8));
			log.AddComponent<InteractionObj>().type = InteractionObj.ObjType.UciekanieObj;
			hint = Box("tekst", new Vector3(0, 0, 12));
			hint.AddComponent<tekst>();
			onLos = Box("OnLos", new Vector3(0, 0, 14));
			var ol = onLos.AddComponent<OnLos>();
			ol.kon = horse = new GameObject("kon");
			a = horse.AddComponent<Animation>();
			a.clip = Scenes.Clip("kon", 1);
			a.playAutomatically = false;
			ol.particleSystem = Off("kurz");
			crash = Box("koniec", new Vector3(0, 0, 40));
			var au = crash.AddComponent<AudioSource>();
			au.clip = Scenes.Sound("crash");
			au.playOnAwake = false;
			crash.AddComponent<koniec>().particleSystem = Off("wybuch");
			chaser = new GameObject("UAutoGoniace");
			chaser.AddComponent<BoxCollider>();
			chaser.AddComponent<Rigidbody>();
			var eu = new GameObject("enableUciekanie").AddComponent<enableUciekanie>();
			Engine.Set(eu, "los", los = Off("los"));
			Engine.Set(eu, "los1", los1 = Off("los1"));
			Engine.Set(eu, "car", car2 = new GameObject("car"));
			Engine.Set(eu, "uciekanie", chase = new GameObject("uciekanie"));
		}, "Chase");
		Engine.AddScene("Level5", () => { });
		var controller = player.GetComponent<ThirdPController>();
		Transform leader = GameObject.Find("TargetU").transform;
		Assert.Equal(8, Camera.main.GetComponent<TiltShift>().focalPoint);
		// At start, without the uciekanie pref, los is on, car and chase are off, and GameLogic
		// has played klakson1.
		Assert.True(los.activeSelf && !car2.activeSelf && !chase.activeSelf);
		Assert.True(controller.canRun);
		Assert.Contains("GameLogic: klakson1", Engine.Sounds);
		// After the car is moved 30 back, 1.5 s later running stops, walk speed is 5, and both the
		// leader TargetU and the hero have moved ahead.
		car.position = new Vector3(0, 0, -30);
		Engine.Seconds(1.5f);
		Assert.False(controller.canRun);
		Assert.Equal(5, controller.walkSpeed);
		Assert.True(leader.position.z > 0 && player.transform.position.z > 0);

		// A turns the hero toward +x and D, tapped twice, toward -x, changing lanes.
		Engine.Tap("a");
		Assert.True(player.transform.forward.x > 0.1f);
		Engine.Tap("d");
		Engine.Tap("d");
		Assert.True(player.transform.forward.x < -0.1f);

		// The apple raises walk speed to 5.5 and the log lowers it to 4.5; about three seconds
		// later it is 5 again.
		Enter(apple);
		Assert.Equal(5.5f, controller.walkSpeed);
		Enter(log);
		Assert.Equal(4.5f, controller.walkSpeed);
		Engine.Seconds(3.1f);
		Assert.Equal(5, controller.walkSpeed);

		Enter(hint);
		Assert.Equal(Text("JUMP_ON_HORSE"), UI.instance.text);
		Assert.Equal(25, run.camdist);
		Enter(onLos);
		Assert.True(player.animation.isPlaying && horse.animation.isPlaying && onLos.GetComponent<OnLos>().particleSystem.activeSelf);

		// At most 3000 frames, 50 seconds at a sixtieth each, for the ride to reach Next.
		for (int n = 0; n < 3000 && Application.loadedLevelName == "Chase"; n++) Engine.Frame();
		Assert.Equal("Next", Application.loadedLevelName);

		// With uciekanie set, the reload starts from the later state: los1, the car and the chase
		// on, and the pref cleared.
		PlayerPrefs.SetInt("uciekanie", 1);
		Engine.LoadScene("Chase");
		Assert.True(!los.activeSelf && los1.activeSelf && car2.activeSelf && chase.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("uciekanie"));
		// The chasing car entering koniec's trigger is made kinematic, its particle object turns
		// on and its sound plays, and two seconds later Level5 loads; it is index 3, after
		// MainMenu, Chase and Next.
		Enter(crash, chaser);
		Assert.True(chaser.rigidbody.isKinematic && crash.GetComponent<koniec>().particleSystem.activeSelf);
		Assert.Contains("koniec: crash", Engine.Sounds);
		Engine.Seconds(2);
		Assert.Equal("Level5", Application.loadedLevelName);
	}

	static GameObject Target(string name, float y)
	{
		var go = new GameObject(name);
		// Targets stack at x 3 under the droppings, one unit apart from y 0.5; the digger goes on
		// top at 48.5.
		go.transform.position = new Vector3(3, 0.5f + y, 0);
		go.AddComponent<BoxCollider>();
		go.AddComponent<onParticleHit>();
		return go;
	}
	// One Space press, then time for the energy to come back.
	static void Drop() { Engine.Tap("space"); Engine.Seconds(0.3f); }

	[Fact]
	public void BonusBirdStartsTheRunDroppingsScoreAndAHundredPointsUnlockTheBonus()
	{
		guiBonusLevel gui = null;
		ParticleSystem poo = null;
		GameObject bird = null, flock = null, digger = null;
		GameObject[] targets = null;
		Play(() =>
		{
			var run = player.AddComponent<LosUcieka2>();
			run.enabled = false;
			run.sciezka = PathOf(null, Vector3.zero, new Vector3(0, 0, 200));
			// The droppings fall from above a stack of targets: the digger on top, the others below.
			run.poo = poo = new GameObject("poo").AddComponent<ParticleSystem>();
			poo.transform.position = new Vector3(3, 60, 0);
			gui = player.AddComponent<guiBonusLevel>();
			gui.time = 3;
			gui.tlo = Scenes.Blank("tlo");
			gui.ptak1 = Scenes.Blank("ptak1");
			gui.ptak2 = Scenes.Blank("ptak2");
			gui.ptak1_object = bird = Off("bird1");
			gui.ptak2_object = Off("bird2");
			gui.ptak_1 = flock = Off("flock1");
			gui.ptak_2 = Off("flock2");
			digger = Target("M_Excavator", 48);
			targets = Enumerable.Range(0, 48).Select(i => Target("cel" + i, i)).ToArray();
		}, "Bonus_menu", "Bonus");
		var health = player.GetComponent<HealthEnergy>();
		Assert.NotNull(Engine.OnScreen(Text("CHOOSE_BIRD")));
		// Space before a bird is chosen drops nothing.
		Engine.Tap("space");
		Assert.Equal(0, poo.particleCount);
		Assert.True(Engine.ClickOn("ptak1"));
		Assert.True(bird.activeSelf && player.GetComponent<LosUcieka2>().enabled);
		Engine.Tap("space");
		// With bird 1 each Space releases 10 particles and costs a little energy, leaving it
		// between 9.7 and 9.75.
		Assert.Equal(10, poo.particleCount);
		Assert.InRange(health.energy, 9.7f, 9.75f);
		// With 3 s on the clock, 2.1 s later the flock is out and the remaining time shows to one
		// decimal; at zero the game returns to the menu.
		Engine.Seconds(2.1f);
		Assert.True(flock.activeSelf);
		Assert.InRange(gui.time, 0.5f, 1);
		Assert.NotNull(Engine.OnScreen(gui.time.ToString("f1") + Text("SECONDS")));
		Engine.Seconds(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		// Bonus is scene 2; it is loaded straight away for a second run with bird 2.
		Engine.LoadScene("Bonus");
		Engine.Frames(1);
		Assert.True(Engine.ClickOn("ptak2"));
		// Ten drops score nothing; the eleventh scores 5 and destroys the digger, which then tests
		// as false like any destroyed object.
		for (int i = 0; i < 10; i++) Drop();
		Assert.Equal(0, gui.points);
		Drop();
		Assert.Equal(5, gui.points);
		Assert.False(digger);
		Assert.NotNull(Engine.OnScreen(Text("POINTS") + " 5/100"));
		Assert.Equal(0, PlayerPrefs.GetInt("Bonus"));
		// 48 more drops, one per target, set Bonus to 1 and load Next.
		foreach (GameObject t in targets) Drop();
		Assert.Equal(1, PlayerPrefs.GetInt("Bonus"));
		Assert.Equal("Next", Application.loadedLevelName);
	}

	[Fact]
	public void ExitsLoadTheNextLevelAndReloadTheCurrentOne()
	{
		GameObject exit = null, reload = null;
		Play(() =>
		{
			(exit = Box("OnEnter", new Vector3(0, 0, 10))).AddComponent<OnEnter>();
			var l = (reload = new GameObject("loadlevel")).AddComponent<loadlevel>();
			l.particle1 = Off("particle1");
			l.particle2 = Off("particle2");
			// The clip calls load0 halfway and load at its end.
			AnimationClip clip = Scenes.Clip("wybuch", 2);
			clip.AddEvent(new AnimationEvent { time = 1, functionName = "load0" });
			clip.AddEvent(new AnimationEvent { time = 2, functionName = "load" });
			var anim = reload.AddComponent<Animation>();
			anim.playAutomatically = false;
			anim.clip = clip;
		}, "Level1");
		var first = reload.GetComponent<loadlevel>();
		// The clip's load0 at 1 s turns on both particles and keeps the same component; load at 2
		// s reloads Level1, so the old component is destroyed and the rebuilt one has its particle
		// off.
		reload.animation.Play();
		Engine.Seconds(1.1f);
		Assert.True(first.particle1.activeSelf && first.particle2.activeSelf);
		Assert.Same(first, reload.GetComponent<loadlevel>());
		Engine.Seconds(1);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.False(first);
		Assert.False(reload.GetComponent<loadlevel>().particle1.activeSelf);
		Enter(exit);
		Assert.Equal("Next", Application.loadedLevelName);
	}
}
