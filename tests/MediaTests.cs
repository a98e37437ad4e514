/*
 * Drives the game's scripts frame by frame through the Engine harness and checks the clips,
 * sounds, particles, GUI textures and materials they produce. Every test builds its objects inside
 * a Build or AddScene callback and captures them through closure variables. It then advances game
 * time with Frame, Frames, Seconds or Until and asserts on animation states, the sound log, screen
 * items and material values. Actor and Hero supply the shared fixtures, and Turned turns a wheel's
 * rotation into a comparable angle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Clips, sounds, particles and materials as the game's scripts drive them.
public class MediaTests : GameTest
{
	/// <summary>
	/// Builds a bare character at the given position: a controller centred one unit up, an audio
	/// source and an Animation. Each clip is added under its own name, so callers can index states
	/// by that name and check IsPlaying with it.
	/// </summary>
	static GameObject Actor(string name, Vector3 at, params string[] clips)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		go.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		go.AddComponent<AudioSource>();
		var anim = go.AddComponent<Animation>();
		foreach (string c in clips) anim.AddClip(Scenes.Clip(c, 1), c);
		return go;
	}

	/// <summary>
	/// Builds the usual camera, ground and logic block and returns the player. p is assigned inside
	/// the callback, so the returned value is null unless Build has run the callback by the time it
	/// returns.
	/// </summary>
	static GameObject Hero()
	{
		GameObject p = null;
		Engine.Build(() => { Scenes.MainCamera(); Scenes.Ground(); Scenes.GameLogicBlock(); p = Scenes.Player(Vector3.zero); });
		return p;
	}

	/// <summary>
	/// Rotation angle in degrees from the quaternion's w, as 2·acos(|w|). The absolute value makes
	/// q and -q give the same angle. Example: a 30-degree turn has w = cos 15° ≈ 0.966, and
	/// 2·acos(0.966) gives back 30.
	/// </summary>
	static float Turned(Transform t) { return 2 * (float)System.Math.Acos(Mathf.Abs(t.localRotation.w)) * Mathf.Rad2Deg; }

	/// <summary>
	/// Runs whole frames until done returns true or the given number of game seconds passes. On
	/// timeout it returns quietly, so callers assert the condition themselves afterwards. done is
	/// checked before each frame, so a condition that is already true costs no frame.
	/// </summary>
	static void Until(System.Func<bool> done, float seconds)
	{
		float end = Time.time + seconds;
		while (!done() && Time.time < end) Engine.Frame();
	}

	[Fact]
	public void IntroPlaysItsClipThenLoadsTheLevelOrSkipsOnSpaceOrEscape()
	{
		GameObject logo = null, title = null;
		Texture2D english = Scenes.Blank("title_en");
		Engine.AddScene("intro", () =>
		{
			Scenes.Intro();
			logo = new GameObject("logo");
			logo.transform.position = new Vector3(0.5f, 0.5f, 0);
			logo.transform.localScale = Vector3.zero;
			logo.AddComponent<GUITexture>().texture = Scenes.Blank("logo");
			logo.AddComponent<resize>();
			title = new GameObject("title");
			title.AddComponent<GUITexture>().texture = Scenes.Blank("title_pl");
			// EngVersion is the texture that resizeGUITexture is expected to swap in while the
			// language preference reads English.
			title.AddComponent<resizeGUITexture>().EngVersion = english;
		});
		Engine.AddScene("Level1", () => new GameObject("level"));
		// The preference is written before the scene loads because the English title is checked
		// from the first frame.
		PlayerPrefs.SetString("jezyk", "English");
		Engine.LoadScene(0);
		Engine.Frames(1);
		Assert.True(GameObject.Find("Intro").animation.IsPlaying("intro"));
		// resize is expected to centre the logo with an inset of minus half the screen and the
		// full screen size. On an 800×600 screen that is (-400, -300, 800, 600), which puts the
		// drawn rect at (0, 0, 800, 600), as the OnScreen check below confirms.
		Assert.Equal(new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height), logo.guiTexture.pixelInset);
		Assert.Equal(new Rect(Screen.width / 2, Screen.height / 2, 0, 0), title.guiTexture.pixelInset);
		Assert.Same(english, title.guiTexture.texture);
		Assert.Equal("guitexture", Engine.OnScreen("title_en").kind);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), Engine.OnScreen("logo").rect);
		// At 1.6 s the logo is already hidden while the intro scene is still loaded; by 3.1 s in
		// total, Level1 has loaded.
		Engine.Seconds(1.6f);
		Assert.False(logo.activeSelf);
		Assert.Equal("intro", Application.loadedLevelName);
		Engine.Seconds(1.5f);
		Assert.Equal("Level1", Application.loadedLevelName);

		// With Polski set, the Polish title stays. Each skip key must load Level1 within the tap
		// itself instead of waiting out the clip.
		PlayerPrefs.SetString("jezyk", "Polski");
		foreach (string key in new[] { "space", "escape" })
		{
			Engine.LoadScene(0);
			Engine.Frames(2);
			Assert.Equal("title_pl", title.guiTexture.texture.name);
			Engine.Tap(key);
			Assert.Equal("Level1", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TrailerAndIdlePlayersLoopTheirIdleAndActionClips()
	{
		GameObject trailer = null, bird = null;
		ParticleSystem shot = null;
		Engine.Build(() =>
		{
			trailer = new GameObject("Mysliwy");
			var t = trailer.AddComponent<TrailerAnim>();
			t.idle = Scenes.Clip("stoi", 1, WrapMode.Loop);
			t.action = Scenes.Clip("strzela", 1);
			shot = t.Gunshot = new GameObject("shot").AddComponent<ParticleSystem>();
			// Emission starts off, so the particle count stays zero until TrailerAnim enables it
			// during the action clip.
			shot.playOnAwake = false;
			shot.enableEmission = false;
			bird = new GameObject("ptak");
			bird.AddComponent<Animation>();
			var ip = bird.AddComponent<IdlePlayer>();
			ip.idle = new[] { Scenes.Clip("a", 2), Scenes.Clip("b", 2) };
			ip.action = Scenes.Clip("c", 1.5f);
		});
		Animation a = trailer.animation;
		Engine.Frames(1);
		Assert.True(a.IsPlaying("idle"));
		// The timings expect idle to loop through at least 3.2 s before action starts. The gunshot
		// should emit 100 particles between 3.2 and 3.8 s, and idle should resume by 4.2 s.
		Engine.Seconds(3.2f);
		Assert.True(a.IsPlaying("action"));
		Assert.False(a.IsPlaying("idle"));
		Assert.Equal(0, shot.particleCount);
		Engine.Seconds(0.6f);
		Assert.True(shot.enableEmission);
		Assert.Equal(100, shot.particleCount);
		Engine.Seconds(0.4f);
		Assert.True(a.IsPlaying("idle"));
		Assert.False(a.IsPlaying("action"));

		// IdlePlayer is checked only by which states it ever enables over 1500 frames. The
		// expected names idle0 and idle1 show the idle array is added under indexed names beside
		// action. Sorting makes the comparison independent of the order in which they appeared.
		var seen = new HashSet<string>();
		for (int i = 0; i < 1500; i++)
		{
			Engine.Frame();
			foreach (AnimationState s in bird.animation) if (s.enabled) seen.Add(s.name);
		}
		Assert.Equal(new[] { "action", "idle0", "idle1" }, seen.OrderBy(s => s));
	}

	[Fact]
	public void HeroClipsFollowIdleWalkRunJumpAndPunch()
	{
		const string idle = "SuperLos_Idle", run = "SuperLos-Run_new2";
		GameObject p = Hero();
		Animation a = p.transform.Find("model").animation;
		var health = p.GetComponent<HealthEnergy>();
		Engine.Frames(5);
		Assert.True(a.IsPlaying(idle));
		Engine.KeyDown("w");
		Engine.Frames(5);
		Assert.True(a.IsPlaying(run));
		Assert.False(a.IsPlaying(idle));
		// The same run clip serves walking and sprinting: speed 0.7 with w alone, 1.1 while left
		// shift is held.
		Assert.Equal(0.7f, a[run].speed);
		Engine.KeyDown("left shift");
		Engine.Frames(5);
		Assert.Equal(1.1f, a[run].speed);
		Engine.KeyUp("left shift");
		Engine.KeyUp("w");
		Engine.Frames(5);
		Assert.True(a.IsPlaying(idle));

		// The jump as ThirdPController reports it: take-off at double speed, then the rise, then the landing.
		p.SendMessage("DidJump");
		Engine.Frame();
		Assert.True(a.IsPlaying("SuperLos_JumpStart"));
		Assert.False(a.IsPlaying(idle));
		Assert.Equal(2, a["SuperLos_JumpStart"].speed);
		Engine.Seconds(0.55f);
		Assert.True(a.IsPlaying("SuperLos_JumpUp"));
		p.SendMessage("DidLand");
		Engine.Frame();
		Assert.True(a.IsPlaying("SuperLos_JumpLand"));
		// Landing starts the land clip and idle together. It also leaves a landing sound from
		// GameLogic and a kurz clone in the scene.
		Assert.True(a.IsPlaying(idle));
		Assert.Contains(Engine.Sounds, s => s.StartsWith("GameLogic: ladowanie"));
		Assert.NotNull(GameObject.Find("kurz(Clone)"));
		Engine.Seconds(1);

		// A punch costs 4 energy and holds the run clip back until the punch clip has played.
		Engine.Tap("left ctrl");
		Assert.True(a.IsPlaying("SuperLos_AtakRightHorns") || a.IsPlaying("SuperLos_AtakBothHorns"));
		// The range rather than an exact value leaves room for energy regained over the frames
		// around the tap.
		Assert.InRange(health.energy, 6, 7);
		Engine.KeyDown("w");
		Engine.Frames(20);
		Assert.False(a.IsPlaying(run));
		Engine.Seconds(1);
		Assert.True(a.IsPlaying(run));
		Engine.KeyUp("w");
		Engine.Frames(5);
		// At exactly 4 energy the punch is refused: no attack clip starts and energy stays 4, so a
		// punch needs more energy than its cost.
		health.energy = 4;
		Engine.Tap("left ctrl");
		Assert.False(a.IsPlaying("SuperLos_AtakRightHorns") || a.IsPlaying("SuperLos_AtakBothHorns"));
		Assert.Equal(4, health.energy);
	}

	[Fact]
	public void DzikStandsUpLiesDownAndCriesOnceAndKoparkaWheelsStopWhenHit()
	{
		GameObject p = null, dzik = null, kop = null;
		koparka k = null;
		Engine.Build(() =>
		{
			Scenes.MainCamera(); Scenes.Ground(); Scenes.GameLogicBlock();
			p = Scenes.Player(Vector3.zero);
			dzik = Actor("Dzik", new Vector3(0, 0, 20), "Dzik_Idle", "Dzik_Walk", "Dzik_kima", "Dzik_DostajeWpape", "Dzik_Attack1", "Dzik_Attack2", "Dzik_placze", "Dzik_Wstaje");
			dzik.AddComponent<Dzik>();
			kop = Actor("koparka", new Vector3(25, 0, 0), "lopata", "lopata2");
			// lopata is the default clip but does not play automatically, so the shovel moves only
			// when koparka starts it.
			kop.animation.clip = kop.animation["lopata"].clip;
			kop.animation.playAutomatically = false;
			k = kop.AddComponent<koparka>();
			k.AttackAnim = kop.animation;
			k.hit = new GameObject("hit").AddComponent<ParticleSystem>();
			k.hit.playOnAwake = false;
			// Each of the two wheels gets its own Animation looping kola without autoplay. The
			// test expects koparka to start them both and to stop both on a hit.
			k.kola = new Animation[2];
			for (int i = 0; i < 2; i++)
			{
				k.kola[i] = Scenes.Child(kop.transform, "kolo" + i).gameObject.AddComponent<Animation>();
				k.kola[i].clip = Scenes.Clip("kola", 1, WrapMode.Loop);
				k.kola[i].playAutomatically = false;
			}
		});
		Animation a = dzik.animation;
		AnimationState wstaje = a["Dzik_Wstaje"];
		Engine.Frames(2);
		Assert.True(wstaje.enabled);
		// Wstaje plays forward at speed 1 near the player; later the same state is expected at
		// speed -1, the clip run backwards.
		Assert.Equal(1, wstaje.speed);
		Assert.True(k.kola.All(w => w.IsPlaying("kola")));
		Assert.False(k.hit.isPlaying);
		// SendMessage runs KillMe at once, so its effects are checked with no frame in between:
		// wheels stopped, hit particles playing, HP at 2.
		kop.SendMessage("KillMe");
		Assert.True(k.kola.All(w => !w.isPlaying));
		Assert.True(k.hit.isPlaying);
		Assert.Equal(2, k.HP);
		Engine.Seconds(1.2f);
		Assert.False(wstaje.enabled);
		Assert.True(a.IsPlaying("Dzik_Walk"));

		// The player far away: the boar walks home and plays the stand-up backwards, then sleeps.
		p.transform.position = new Vector3(0, 0, -100);
		// Until also returns on timeout, so it is the speed check that fails if the reverse play
		// never begins.
		Until(() => wstaje.enabled, 10);
		Assert.Equal(-1, wstaje.speed);
		Engine.Frame();
		// Played backwards from its end, the state's time one frame later is expected between 0.5
		// and 0.99.
		Assert.InRange(wstaje.time, 0.5f, 0.99f);
		Engine.Seconds(0.6f);
		Assert.True(a.IsPlaying("Dzik_kima"));

		// Three hits in one frame start the hit clip. Crying follows only once that clip is done,
		// about 1.1 s later, and one more hit stops all animation within 2.2 s.
		for (int i = 0; i < 3; i++) dzik.SendMessage("KillMe");
		Assert.True(a.IsPlaying("Dzik_DostajeWpape"));
		Assert.False(a.IsPlaying("Dzik_placze"));
		Engine.Seconds(1.1f);
		Assert.True(a.IsPlaying("Dzik_placze"));
		dzik.SendMessage("KillMe");
		Engine.Seconds(2.2f);
		Assert.False(a.isPlaying);
	}

	[Fact]
	public void FlyCompanionFollowsTheHeroAndSaysAMuchaLineNowAndThen()
	{
		GameObject p = null, mucha = null;
		Transform pivot = null, model = null;
		Engine.Build(() =>
		{
			Scenes.MainCamera(); Scenes.Ground(); Scenes.GameLogicBlock();
			// TextManager has to exist because the expected lines and the name are read through
			// GetText.
			new GameObject("Texts").AddComponent<TextManager>();
			p = Scenes.Player(Vector3.zero);
			mucha = Scenes.Child(p.transform, "Mucha").gameObject;
			mucha.AddComponent<Fly1>().flyReferencePosition = Scenes.Child(p.transform, "muchaCel");
			pivot = Scenes.Child(mucha.transform, "pivot");
			model = Scenes.Child(pivot, "model");
			model.gameObject.AddComponent<Fly>();
		});
		Engine.Seconds(2);
		// After two seconds Fly1 is expected to have detached Mucha from the player, so it follows
		// by its own motion and not as a child.
		Assert.Null(mucha.transform.parent);
		Quaternion turned = pivot.localRotation;
		Engine.Frames(10);
		// The pivot keeps turning from frame to frame while the model stays about one unit out
		// along its local x.
		Assert.NotEqual(turned, pivot.localRotation);
		Assert.InRange(model.localPosition.x, 0.8f, 1.2f);
		p.transform.position = new Vector3(30, 0, 0);
		Engine.Seconds(3);
		Assert.InRange(Vector3.Distance(mucha.transform.position, p.transform.position), 0, 6);

		// The line texts come from TextManager itself, so the check holds whatever language is
		// loaded.
		string[] lines = Enumerable.Range(1, 4).Select(i => TextManager.GetText("MUCHA" + i)).ToArray();
		System.Func<bool> says = () => Engine.ScreenItems.Any(i => lines.Contains(i.text));
		Until(says, 100);
		Assert.True(says());
		Assert.NotNull(Engine.OnScreen(TextManager.GetText("MUCHA_NAME")));
		float from = Time.time;
		Until(() => !says(), 11);
		// A line is expected to stay on screen between 4.9 and 10.1 s. Until gives up at 11 s, so
		// a line that never clears fails this range.
		Assert.InRange(Time.time - from, 4.9f, 10.1f);
	}

	[Fact]
	public void ParticleHitsScoreTwoAndTheExcavatorFiveAfterElevenHits()
	{
		GameObject p = null, hunter = null, excavator = null, poo = null;
		Engine.Build(() =>
		{
			Scenes.MainCamera(); Scenes.Ground(); Scenes.GameLogicBlock();
			p = Scenes.Player(Vector3.zero);
			p.AddComponent<guiBonusLevel>().tlo = Scenes.Blank("tlo");
			poo = new GameObject("poo");
			poo.AddComponent<ParticleSystem>();
			hunter = new GameObject("Mysliwy");
			hunter.AddComponent<onParticleHit>();
			excavator = new GameObject("M_Excavator");
			excavator.AddComponent<onParticleHit>();
		});
		var bonus = p.GetComponent<guiBonusLevel>();
		Engine.Frame();
		hunter.SendMessage("OnParticleCollision", poo);
		Engine.Frame();
		// A destroyed UnityEngine.Object converts to false, so this checks that a single hit
		// removed the hunter and scored 2.
		Assert.False(hunter);
		Assert.Equal(2, bonus.points);
		Assert.NotNull(GameObject.Find("appleTakeParticle(Clone)"));
		// Ten hits leave the excavator standing and score nothing. The eleventh removes it and
		// adds 5, taking the score from 2 to 7.
		for (int i = 0; i < 10; i++) excavator.SendMessage("OnParticleCollision", poo);
		Engine.Frame();
		Assert.True(excavator);
		Assert.Equal(2, bonus.points);
		excavator.SendMessage("OnParticleCollision", poo);
		Engine.Frame();
		Assert.False(excavator);
		Assert.Equal(7, bonus.points);
	}

	[Fact]
	public void EffectsAnimateTextureOffsetsWheelsAndClipSpeeds()
	{
		GameObject sprite = null, belki = null, fast = null;
		Rotatewheels car = null;
		Engine.Build(() =>
		{
			sprite = new GameObject("ogien");
			sprite.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "ogien" };
			sprite.AddComponent<AnimatedTextureExtendedUV>();
			car = new GameObject("auto").AddComponent<Rotatewheels>();
			car.wheelFL = Scenes.Child(car.transform, "FL"); car.wheelFR = Scenes.Child(car.transform, "FR");
			car.wheelBL = Scenes.Child(car.transform, "BL"); car.wheelBR = Scenes.Child(car.transform, "BR");
			belki = new GameObject("belki");
			belki.AddComponent<Animation>().clip = Scenes.Clip("belki", 10, WrapMode.Loop);
			belki.AddComponent<BelkiAnimation>();
			fast = new GameObject("wiatrak");
			fast.AddComponent<Animation>().clip = Scenes.Clip("wiatrak", 10, WrapMode.Loop);
			fast.AddComponent<fasterAnimation>().speed = 3;
		});
		// After six frames the back wheel is expected at 27–30 degrees, the front wheels at twice
		// that, and both fronts at the same rotation.
		Engine.Frames(6);
		float back = Turned(car.wheelBL);
		Assert.InRange(back, 27, 30);
		Assert.InRange(Turned(car.wheelFL), 2 * back - 0.5f, 2 * back + 0.5f);
		Assert.Equal(car.wheelFL.localRotation, car.wheelFR.localRotation);

		Engine.Seconds(3);
		Material m = sprite.renderer.material;
		// The sprite is expected to step through four cells a row at 10 cells a second, on the row
		// at v 0.75 with a 0.25 scale. Example: at t = 3.05 s, (int)30.5 % 4 = 2, so the offset is
		// (0.5, 0.75).
		int cell = (int)(Time.time * 10) % 4;
		Assert.Equal(new Vector2(cell * 0.25f, 0.75f), m.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), m.GetTextureScale("_MainTex"));
		// The offset is expected only on the renderer's own material; the shared material keeps a
		// zero offset.
		Assert.Equal(Vector2.zero, sprite.renderer.sharedMaterial.GetTextureOffset("_MainTex"));
		// Each state's time tracks speed times elapsed time: 0.2 for BelkiAnimation and the given
		// 3 for fasterAnimation.
		Assert.InRange(belki.animation["belki"].time, 0.2f * Time.time - 0.05f, 0.2f * Time.time + 0.01f);
		Assert.InRange(fast.animation["wiatrak"].time, 3 * Time.time - 0.1f, 3 * Time.time + 0.01f);
	}

	[Fact]
	public void MusicVolumeReachesEverySourceAndSoundsPickTheirClips()
	{
		// The volume is set before anything is built, so 0.25 must reach the sources created
		// afterwards, the camera's included.
		Music.MusicVolume(0.25f);
		Music.Clean();
		GameObject p = Hero();
		GameObject radio = null;
		Engine.Build(() =>
		{
			radio = new GameObject("radio");
			radio.AddComponent<AudioSource>().clip = Scenes.Sound("radio");
			radio.AddComponent<Music>();
		});
		Engine.Frames(2);
		Assert.Equal(0.25f, Camera.main.audio.volume);
		Assert.Equal(0.25f, radio.audio.volume);
		Assert.Contains("Main Camera: music", Engine.Sounds);
		Assert.Contains("radio: radio", Engine.Sounds);
		Assert.True(radio.audio.isPlaying);

		// Horn and voice choices reach every clip, the last too; voices come from the caller's source.
		for (int i = 0; i < 20; i++) { AudioManager.PlayKlakson(); AudioManager.PlayOdzywki(radio.audio); }
		Assert.Equal(new[] { "klakson1", "klakson2" }, GameObject.Find("GameLogic").audio.played.Distinct().OrderBy(c => c));
		Assert.Equal(new[] { "odzywki1", "odzywki2" }, radio.audio.played.Skip(1).Distinct().OrderBy(c => c));

		// Flying plays the looping wing sound on the hero; after landing it fades out and stops.
		AudioSource wings = p.audio;
		p.SendMessage("DidFly");
		Engine.Frame();
		Assert.True(wings.isPlaying);
		Assert.Equal("latanie1", wings.clip.name);
		p.SendMessage("EndFlyNow");
		Engine.Frames(3);
		// Three frames after EndFlyNow the volume is partway down. Ten frames later the sound has
		// stopped and the volume is back at 1.
		Assert.InRange(wings.volume, 0.2f, 0.9f);
		Engine.Frames(10);
		Assert.False(wings.isPlaying);
		Assert.Equal(1, wings.volume);
	}

	[Fact]
	public void DamageFlashTintsTheSharedCloakAndShieldsForTwoSeconds()
	{
		GameObject p = Hero();
		var health = p.GetComponent<HealthEnergy>();
		// The shared material is read, so the tint is checked on the one material every user of
		// the cloak shares.
		Material cloak = p.transform.Find("model/los_plaszcz").renderer.sharedMaterial;
		Engine.Frames(2);
		p.SendMessage("ChangeColor");
		Engine.Frames(3);
		Color c = cloak.GetColor("_Color");
		Assert.Equal(1, c.r);
		// The flash is a red tint: red stays at 1 while green and blue fall together below 0.95.
		Assert.InRange(c.g, 0, 0.95f);
		Assert.Equal(c.g, c.b);
		// During the flash a hit is ignored and health stays 10. After 2.1 s GodMode is off, the
		// colour is an even grey between 0.5 and 0.6, and the same hit lowers health to 9.
		health.ModiffyHealth(-1);
		Assert.Equal(10, health.health);
		Engine.Seconds(2.1f);
		Assert.False(health.GodMode);
		c = cloak.GetColor("_Color");
		Assert.InRange(c.r, 0.5f, 0.6f);
		Assert.True(c.r == c.g && c.g == c.b);
		health.ModiffyHealth(-1);
		Assert.Equal(9, health.health);
	}
}
