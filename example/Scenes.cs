// The game's scenes, built in code as the scene files would hold them: the game's own components
// joined and their fields set. Art and sound are blank placeholders; no game logic lives here.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Each name becomes a one-second clip on the hero model's Animation, looked up by exactly this
	/// name.
	/// </summary>
	static readonly string[] heroClips = {
		"SuperLos_Idle", "SuperLos-Run_new2", "SuperLos_AtakRightHorns", "SuperLos_AtakBothHorns", "SuperLos_JumpStart",
		"SuperLos_JumpUp", "SuperLos_JumpFall", "SuperLos_JumpLand", "SuperLos_FlyStart", "SuperLos_FlyLoop", "SuperLos_FlyLanding",
		"SuperLos_HitBelka", "SuperLos_HitGlazy", "Sidla_Catch", "Sidla_Idle", "Sidla_Release", "HitAuto_Left", "HitAuto_Right",
		"SuperLos_DEATH", "SuperLos_drawn" };
	/// <summary>
	/// Each name must also be in heroClips, since Player looks it up on the hero's Animation to set
	/// it to loop.
	/// </summary>
	static readonly string[] loopingClips = { "SuperLos_Idle", "SuperLos-Run_new2", "SuperLos_FlyLoop", "Sidla_Idle", "SuperLos_drawn" };

	/// <summary>The build order: MainMenu (0), intro (1), Level1 (2).</summary>
	public static void Register()
	{
		// The order sets the scene index, and Program loads index 0, so MainMenu must stay first.
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("intro", Intro);
		Engine.AddScene("Level1", Level1);
	}

	public static AnimationClip Clip(string name, float length, WrapMode mode = WrapMode.Default)
	{
		return new AnimationClip { name = name, length = length, wrapMode = mode };
	}
	public static Texture2D Blank(string name) { return new Texture2D(64, 64) { name = name }; }
	public static AudioClip Sound(string name) { return new AudioClip { name = name }; }
	/// <summary>
	/// Two clips with 1 and 2 appended, e.g. "krok" gives "krok1" and "krok2".
	/// </summary>
	public static AudioClip[] Sounds(string name) { return new[] { Sound(name + "1"), Sound(name + "2") }; }
	/// <summary>An asset (prefab) for Instantiate: not part of the scene.</summary>
	public static GameObject Prefab(string name) { return Engine.Asset(new GameObject(name)); }

	public static Transform Child(Transform parent, string name)
	{
		// The parent is set before the local position, so the child lands exactly on its parent's
		// position.
		var t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		return t;
	}

	static Animation Clips(GameObject go, float length, params string[] names)
	{
		var anim = go.AddComponent<Animation>();
		foreach (string n in names) anim.AddClip(Clip(n, length), n);
		return anim;
	}

	public static GameObject MainCamera()
	{
		// Camera.main finds the camera by this tag.
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.transform.position = new Vector3(0, 1, 0);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraFade>();
		cam.AddComponent<AudioSource>().clip = Sound("music");
		cam.AddComponent<Music>();
		return cam;
	}

	public static GameObject Ground()
	{
		var ground = new GameObject("Ground") { layer = 11 };
		// A centre at y -0.5 with height 1 puts the top face at y 0, the height the player and
		// Robotnik start at.
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
		return ground;
	}

	public static void Loader()
	{
		new GameObject("Loading").AddComponent<Loading_Screen>().Scena_Domek = Blank("loading");
		new GameObject("Texts").AddComponent<TextManager>();
	}

	public static GameObject GameLogicBlock()
	{
		var g = new GameObject("GameLogic");
		g.AddComponent<GameLogic>();
		g.AddComponent<InputManager>();
		g.AddComponent<AudioSource>();
		g.AddComponent<FXArea>();
		var am = g.AddComponent<AudioManager>();
		am.jablko = Sound("jablko"); am.krzak = Sound("krzak"); am.kloda = Sound("kloda"); am.pszczoly = Sound("pszczoly");
		am.pszczolyHit = Sound("pszczolyHit"); am.swimming = Sound("swimming"); am.drowning = Sound("drowning");
		am.autoHit = Sounds("autoHit"); am.klakson = Sounds("klakson"); am.ladowanie = Sounds("ladowanie"); am.odzywki = Sounds("odzywki");
		am.butelka = Sounds("butelka"); am.bek = Sounds("bek"); am.trzaskwnyk = Sounds("trzaskwnyk"); am.punchLos = Sounds("punchLos");
		var pm = g.AddComponent<PrefabsManager>();
		pm.bees = Prefab("bees"); pm.particleBelka = Prefab("particleBelka"); pm.butelkaParticle = Prefab("butelkaParticle");
		pm.waterSplash = Prefab("waterSplash"); pm.waterSplash.AddComponent<ParticleEmitter>(); pm.appleTakeParticle = Prefab("appleTakeParticle"); pm.hitParticle = Prefab("hitParticle");
		pm.szyszkaParticle = Prefab("szyszkaParticle"); pm.jagodyParticle = Prefab("jagodyParticle");
		var ui = g.AddComponent<UI>();
		// Both font fields share the one Font object.
		ui.font = ui.font2 = new Font { name = "font" };
		ui.szyszka = Blank("szyszka"); ui.texture = Blank("texture"); ui.dymek = Blank("dymek"); ui.arrow = Blank("arrow");
		ui.kompas_tlo = Blank("kompas_tlo"); ui.healthFull = Blank("healthFull"); ui.healthEmpty = Blank("healthEmpty");
		ui.energyFull = Blank("energyFull"); ui.energyEmpty = Blank("energyEmpty"); ui.klatka = Blank("klatka");
		ui.avatars = new[] { Blank("avatarLos"), Blank("avatarMucha"), Blank("avatarDzieciak"), Blank("avatarMama"), Blank("avatarGeneral"), Blank("avatarPtak"), Blank("avatarMysliwy") };
		ui.healthImages = new[] { Blank("face0"), Blank("face1"), Blank("face2"), Blank("face3"), Blank("face4") };
		Child(g.transform, "LevelLogic").gameObject.AddComponent<LevelLogic5>();
		return g;
	}

	/// <summary>The hero as the scripts expect him: controller, animation rig, health, sounds and camera.</summary>
	public static GameObject Player(Vector3 at)
	{
		var p = new GameObject("SuperLos") { tag = "Player", layer = 8 };
		p.transform.position = at;
		var cc = p.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 1, 0);
		p.AddComponent<AudioSource>();
		Transform model = Child(p.transform, "model");
		Animation anim = Clips(model.gameObject, 1, heroClips);
		// Every hero clip starts at one second with the default wrap mode; only these five are
		// switched to Loop.
		foreach (string n in loopingClips) anim[n].wrapMode = WrapMode.Loop;
		Transform hips = Child(Child(model, "Root"), "Hips");
		Transform spine2 = Child(Child(Child(hips, "Spine"), "Spine1"), "Spine2");
		// Only PelerynaBase and Neck get offsets; every other bone sits on its parent's position.
		Child(spine2, "PelerynaBase").localPosition = new Vector3(0, 1.5f, -0.3f);
		Child(spine2, "Neck").localPosition = new Vector3(0, 1.8f, 0);
		Transform leftHand = Child(spine2, "LeftHand"), rightHand = Child(spine2, "RightHand");
		// Builds UpLeg, Leg, Foot and ToeBase under Hips for each side, e.g. RightUpLeg down to
		// RightToeBase.
		foreach (string side in new[] { "Right", "Left" })
			Child(Child(Child(Child(hips, side + "UpLeg"), side + "Leg"), side + "Foot"), side + "ToeBase");
		Child(model, "los_plaszcz").gameObject.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		Child(p.transform, "lookat");
		Child(p.transform, "dym").gameObject.AddComponent<ParticleEmitter>();
		var controller = p.AddComponent<ThirdPController>();
		controller.leftHand = leftHand;
		controller.rightHand = rightHand;
		var animator = p.AddComponent<Animator>();
		// The Animator's health is the HealthEnergy on this same object.
		animator.health = p.AddComponent<HealthEnergy>();
		animator.sladKopyta = Prefab("slad");
		animator.kurz = Prefab("kurz");
		var sl = p.AddComponent<SoundsLos>();
		sl.kroki = Sounds("krok"); sl.swim = Sounds("swim"); sl.hit = Sounds("hit"); sl.punchHit = Sounds("punchHit"); sl.latanie = Sounds("latanie");
		p.AddComponent<ThirdPCamera>();
		return p;
	}

	public static void MainMenu()
	{
		MainCamera();
		Loader();
		string[] names = { "Buty", "Drzwi", "Tabliczka", "Gnojek", "Klucz" };
		for (int i = 0; i < names.Length; i++)
		{
			var o = new GameObject(names[i]);
			// Two units apart along x: -4, -2, 0, 2, 4, all at z 10.
			o.transform.position = new Vector3(-4 + 2 * i, 1, 10);
			o.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
			Animation anim = Clips(o, 1, names[i] + "_anim", "gnojekSkacze", "gnojekIdle");
			// The default clip is the object's own "<name>_anim"; with playAutomatically off,
			// nothing plays when the scene loads.
			anim.clip = anim[names[i] + "_anim"].clip;
			anim.playAutomatically = false;
			// typ is the enum value equal to the object's index in names, so reordering names
			// changes which type each object gets.
			o.AddComponent<MenuObj>().typ = (MenuObjType)i;
		}
		var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		// Must match a registered scene name, here the one Register adds as Level1.
		menu.levels = new[] { "Level1" };
		menu.font = new Font { name = "font" };
		menu.style = new GUISkin { name = "menuSkin" };
		menu.invisibleStyle = new GUISkin { name = "invisible" };
		menu.cross = Blank("cross");
		menu.myStyle = new GUIStyle();
		Engine.Set(menu, "Polski", Blank("Polski"));
		Engine.Set(menu, "English", Blank("English"));
		Engine.Set(menu, "LogoIxvolix", Blank("logo"));
		menu.ptak = new GameObject("ptak");
		menu.ptak.transform.position = new Vector3(6, 2, 12);
		menu.ptak.SetActive(false);
	}

	public static void Intro()
	{
		MainCamera();
		var intro = new GameObject("Intro");
		intro.AddComponent<Animation>().clip = Clip("intro", 3);
		// Must match the name Register gives the Level1 scene.
		intro.AddComponent<AnimationManager>().levelToLoad = "Level1";
	}

	public static void Level1()
	{
		Ground();
		MainCamera();
		Loader();
		GameLogicBlock();
		Player(Vector3.zero);

		var robotnik = new GameObject("Robotnik");
		robotnik.transform.position = new Vector3(0, 0, 25);
		robotnik.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		robotnik.AddComponent<AudioSource>();
		Clips(robotnik, 1, "Robotnik_Idle", "Robotnik_Walk", "Robotnik_Attack", "Robotnik_Death");
		robotnik.AddComponent<Robotnik>();

		var food = new GameObject("jablko") { tag = "InteractionObj" };
		// Four units ahead of the player's start at the origin, half a unit up.
		food.transform.position = new Vector3(0, 0.5f, 4);
		food.AddComponent<BoxCollider>();
		food.AddComponent<InteractionObj>().type = InteractionObj.ObjType.EatBig;
	}
}
