/*
 * Drives the game's screens through the engine's simulated clicks, taps, typing and mouse drags,
 * and checks what Engine.ScreenItems holds, by kind and text, along with prefs, save files and
 * loaded scene names. Items are found by kind or text and pressed at a point inside their rect,
 * and levels are assembled from the shared Scenes pieces. Slots writes real save files into slots
 * 0 and up and moves any existing ones aside, and Dispose deletes them, restores the kept files
 * and removes slots 85 and 86.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menus, HUD and popups, driven by clicks and keys and read from the screen list.
public class GuiTests : GameTest
{
	int slotsUsed;

	static void Menu() { Scenes.Register(); Engine.LoadScene(0); Engine.Frames(2); }
	// Opens a popup as clicking its menu object does, placed off the menu objects (y up from the bottom).
	static void Open(MenuObjType type, float y = 250) { MainMenu.instance.SetMenu(type, new Vector3(400, y, 0)); Engine.Frames(10); }
	/// <summary>
	/// Counts items of one kind in screen-list order; ElementAt throws when fewer than n+1 are
	/// shown.
	/// </summary>
	static ScreenItem Nth(string kind, int n) { return Engine.ScreenItems.Where(i => i.kind == kind).ElementAt(n); }
	/// <summary>
	/// x and y are fractions of the item's rect: 0.25 on a slider presses a quarter of the way
	/// along, which the settings test reads back as volume 0.25.
	/// </summary>
	static void Click(ScreenItem i, float x = 0.5f, float y = 0.5f) { Engine.Click(i.rect.x + i.rect.width * x, i.rect.y + i.rect.height * y); }

	// A level with the game logic block and the hero; more adds what a test needs before Awake.
	static void Level(Action<GameObject, GameObject> more)
	{
		Scenes.MainCamera();
		Scenes.Ground();
		Scenes.Loader();
		// The game logic block and a hero at the origin are handed to more, which runs last.
		more(Scenes.GameLogicBlock(), Scenes.Player(Vector3.zero));
	}

	// The load list shows its first rows only, so these saves take slots 0.. (files found there are kept aside).
	void Slots(params string[] names)
	{
		PlayerPrefs.SetInt("SaveSlots", slotsUsed = names.Length);
		for (int i = 0; i < names.Length; i++)
		{
			// A file already in the slot is renamed to .kept so the test's save does not destroy
			// it.
			if (File.Exists(SaveFile(i))) File.Move(SaveFile(i), SaveFile(i) + ".kept");
			PlayerPrefs.SetString("slotName" + i, names[i]);
			PlayerPrefs.SetInt("setSlot", i);
			// Slot i stores x 5+i and 30+i points: slot 1, Ola in the load test, restores x 6 and
			// 31 points.
			SaveSystem.Save(new SaveData { playerName = names[i], levelReached = 2, losPosition = new Vector3(5 + i, 0, 7), losRotation = Quaternion.identity, points = 30 + i, logicVariables = new int[0] });
		}
	}
	public override void Dispose()
	{
		for (int i = 0; i < slotsUsed; i++) { File.Delete(SaveFile(i)); if (File.Exists(SaveFile(i) + ".kept")) File.Move(SaveFile(i) + ".kept", SaveFile(i)); }
		// Slots 85 and 86 are written by the pause-menu and try-again tests.
		foreach (int slot in new[] { 85, 86 }) File.Delete(SaveFile(slot));
		UI.cutsceneRunning = false;
		base.Dispose();
	}

	[Fact]
	public void NewGameTakesANameAndStartsTheIntro()
	{
		Menu();
		Open(MenuObjType.Buty);
		// Start with no name typed keeps the menu scene and shows the name field.
		Assert.True(Engine.ClickOn("Start"));
		Engine.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Click(Nth("textfield", 0));
		// Twelve characters are typed but only the first ten, Bartholome, are kept, both on screen
		// and as slot 0's name.
		Engine.Type("Bartholomew1");
		Engine.Frame();
		Assert.NotNull(Engine.OnScreen("Bartholome"));
		Assert.True(Engine.ClickOn("Start"));
		Engine.Frames(2);
		Assert.Equal("intro", Application.loadedLevelName);
		// Starting a new game with no earlier saves creates slot 0, selects it and counts one
		// slot.
		Assert.Equal(1, PlayerPrefs.GetInt("SaveSlots"));
		Assert.Equal(0, PlayerPrefs.GetInt("setSlot", -1));
		Assert.Equal("Bartholome", PlayerPrefs.GetString("slotName0"));
	}

	[Fact]
	public void LoadGameRestoresThePickedSlot()
	{
		Slots("Ala", "Ola");
		GameLogic.points = 0;
		Menu();
		Open(MenuObjType.Drzwi);
		Assert.True(Engine.ClickOn("Ola"));
		Engine.Frames(3);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("setSlot"));
		Assert.Equal(0, PlayerPrefs.GetInt("LOAD", -1));
		Assert.Equal(31, GameLogic.points);
		Assert.Equal(6, GameLogic.player.transform.position.x, 1);
		Assert.Equal(7, GameLogic.player.transform.position.z, 1);
	}

	[Fact]
	public void DeleteAsksThenRemovesAndShiftsSlots()
	{
		Slots("Ala", "Ola");
		Menu();
		Open(MenuObjType.Drzwi);
		// The second button shown is Ala's delete button, as the question that follows names Ala.
		Click(Nth("button", 1));
		Assert.NotNull(Engine.OnScreen("Delete save Ala?"));
		Engine.ClickOn("No");
		Assert.NotNull(Engine.OnScreen("Ala"));
		Click(Nth("button", 1));
		Engine.ClickOn("Yes");
		// After Yes, Ola moves from slot 1 to slot 0 and file 1 is removed.
		Assert.Null(Engine.OnScreen("Ala"));
		Assert.NotNull(Engine.OnScreen("Ola"));
		Assert.Equal(1, PlayerPrefs.GetInt("SaveSlots"));
		Assert.Equal("Ola", PlayerPrefs.GetString("slotName0"));
		Assert.False(File.Exists(SaveFile(1)));
		PlayerPrefs.SetInt("setSlot", 0);
		Assert.Equal("Ola", SaveSystem.Load().playerName);
	}

	[Fact]
	public void SettingsSlidersSetAndKeepVolumesAndQuality()
	{
		Menu();
		AudioSource fx = null;
		// Engine.Build adds an object to the loaded menu; with FXArea on it, its source follows
		// the sound volume.
		Engine.Build(() => { var go = new GameObject("fx"); fx = go.AddComponent<AudioSource>(); go.AddComponent<FXArea>(); });
		Open(MenuObjType.Klucz);
		Click(Nth("slider", 0), 0.25f);
		ScreenItem sound = Nth("slider", 1);
		// The sound slider is dragged from near its left end to its middle, giving 0.5.
		Engine.MouseDown(sound.rect.x + 10, sound.rect.center.y);
		Engine.Frame();
		Engine.MoveMouse(sound.rect.x + sound.rect.width / 2, sound.rect.center.y);
		Engine.Frame();
		Engine.MouseUp(sound.rect.x + sound.rect.width / 2, sound.rect.center.y);
		Engine.Frame();
		// Pressing three quarters along the quality slider sets level 3 and labels the slider
		// 0.75.
		Click(Nth("slider", 2), 0.75f);
		Assert.Equal(0.25f, Camera.main.audio.volume, 2);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"), 2);
		Assert.Equal(0.5f, fx.volume, 2);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("SoundVolume"), 2);
		Assert.Equal(3, QualitySettings.GetQualityLevel());
		Assert.Equal(3, PlayerPrefs.GetInt("Quality"));
		Assert.Equal("0.75", Nth("slider", 2).text);
	}

	[Fact]
	public void LanguageButtonsSwitchTheMenuTexts()
	{
		Menu();
		Assert.NotNull(Engine.OnScreen("New game"));
		// Once Polish is chosen its name is drawn as a box, and the quit prompt that Escape opens
		// is in Polish; a second Escape closes it.
		Click(Engine.OnScreen("<Polski>"), 0.2f);
		Assert.Equal("Polski", PlayerPrefs.GetString("jezyk"));
		Assert.Equal("box", Engine.OnScreen("Polski").kind);
		Assert.NotNull(Engine.OnScreen("Nowa gra"));
		Engine.Tap("escape");
		Assert.NotNull(Engine.OnScreen("Czy na pewno chcesz wyjść?"));
		Engine.Tap("escape");
		Click(Engine.OnScreen("<English>"), 0.8f);
		Assert.NotNull(Engine.OnScreen("New game"));
		Assert.Equal("English", PlayerPrefs.GetString("jezyk"));
	}

	[Fact]
	public void AboutLinksOpenTheirAddresses()
	{
		Menu();
		Open(MenuObjType.Tabliczka, 600);
		// The upper part of a link's text lies inside this link's area only.
		Click(Engine.OnScreen("http://partner-two.example"), 0.5f, 0.1f);
		// The logo is a link too; OpenedUrls lists both addresses in click order.
		Assert.True(Engine.ClickOn("<logo>"));
		Assert.Equal(new[] { "http://partner-two.example", "http://studio.example" }, Engine.OpenedUrls);
	}

	[Fact]
	public void ExitPromptQuitsOrCloses()
	{
		const string prompt = "Do you really want to quit?";
		Menu();
		Engine.Tap("escape");
		Assert.NotNull(Engine.OnScreen(prompt));
		Engine.ClickOn("No");
		Assert.Null(Engine.OnScreen(prompt));
		Engine.Tap("escape");
		// A click at 1200, 50 closes the prompt without quitting.
		Engine.Click(1200, 50);
		Assert.Null(Engine.OnScreen(prompt));
		Engine.Tap("escape");
		// A second Escape closes an open prompt.
		Engine.Tap("escape");
		Assert.Null(Engine.OnScreen(prompt));
		Engine.Tap("escape");
		Engine.ClickOn("Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void CtrlLListsLevelsAndLoadsOne()
	{
		Menu();
		Assert.Null(Engine.OnScreen("Level1"));
		// The level list appears only on Ctrl+L, with the key held while L is tapped, and each
		// level name is a button.
		Engine.KeyDown("left ctrl");
		Engine.Tap("l");
		Engine.KeyUp("left ctrl");
		Assert.True(Engine.ClickOn("Level1"));
		Engine.Frames(2);
		Assert.Equal("Level1", Application.loadedLevelName);
	}

	[Fact]
	public void BonusBirdShowsWhenUnlockedAndLoadsBonusMenu()
	{
		PlayerPrefs.SetInt("Bonus", 1);
		// The bird stays hidden even with Bonus unlocked until a Bonus_menu scene is registered.
		Scenes.Register();
		Engine.AddScene("Level2", () => { });
		Engine.AddScene("Level3", () => { });
		Engine.LoadScene(0);
		Engine.Frames(2);
		Assert.False(MainMenu.instance.ptak.activeSelf);
		Assert.Null(Engine.OnScreen("Bonus"));
		Engine.AddScene("Bonus_menu", () => { });
		Engine.LoadScene(0);
		Engine.Frames(2);
		Assert.True(MainMenu.instance.ptak.activeSelf);
		Assert.NotNull(Engine.OnScreen("Bonus"));
		Click(Engine.OnScreen(" "), 0.5f, 0.2f);
		Assert.Equal("Bonus_menu", Application.loadedLevelName);
	}

	[Fact]
	public void HudShowsFaceHornsCountersAndDialogue()
	{
		GameObject cage = null;
		// Scene 0 is a level with LevelLogic2 and three bags; scene 1 has LevelLogic3 and one cage
		// 40 ahead of the hero, listed for CageHunter.
		Engine.AddScene("Nuts", () => Level((g, p) =>
		{
			var nuts = g.transform.Find("LevelLogic").gameObject.AddComponent<LevelLogic2>();
			nuts.bags = new[] { Scenes.Prefab("bag1"), Scenes.Prefab("bag2"), Scenes.Prefab("bag3") };
		}));
		Engine.AddScene("Cages", () => Level((g, p) =>
		{
			g.transform.Find("LevelLogic").gameObject.AddComponent<LevelLogic3>();
			cage = new GameObject("klatka");
			cage.transform.position = new Vector3(0, 0, 40);
			cage.AddComponent<Animation>().AddClip(Scenes.Clip("klatka", 1), "klatka");
			cage.AddComponent<Klatka>();
			Engine.Set(p.AddComponent<CageHunter>(), "klatki", new System.Collections.Generic.List<Transform> { cage.transform });
		}));
		Engine.LoadScene(0);
		Engine.Frames(2);
		HealthEnergy he = GameLogic.player.GetComponent<HealthEnergy>();
		he.health = 6;
		Engine.Frame();
		Assert.NotNull(Engine.OnScreen("<face2>"));
		Assert.Null(Engine.OnScreen("<healthEmpty>"));
		Assert.Equal(Engine.OnScreen("<energyFull>").rect.height * 0.4f, Engine.OnScreen("<energyEmpty>").rect.height, 1);
		Assert.NotNull(Engine.OnScreen("<kompas_tlo>"));
		Assert.Null(Engine.OnScreen("<arrow>"));
		Assert.Null(Engine.OnScreen("<szyszka>"));
		Engine.Tap("o");
		Nuts().PickedNuts = 4;
		Engine.Frame();
		Assert.NotNull(Engine.OnScreen("<szyszka>"));
		Assert.NotNull(Engine.OnScreen("4/10"));
		UI.instance.Showtext("Hello moose", AvatarM.Los);
		Engine.Frame();
		foreach (string s in new[] { "<avatarLos>", "<dymek>", "Hello moose", "SuperMoose" }) Assert.NotNull(Engine.OnScreen(s));

		// In the cage level the counter starts at 0/13 and the distance to the cage, 40 from the
		// hero at the origin, is shown; once the cage is freed both change.
		Engine.LoadScene(1);
		Engine.Frames(2);
		Assert.NotNull(Engine.OnScreen("0/13"));
		Assert.NotNull(Engine.OnScreen(" 40 m"));
		cage.GetComponent<Klatka>().WasHitted();
		Engine.Frames(2);
		Assert.NotNull(Engine.OnScreen("1/13"));
		Assert.Null(Engine.OnScreen(" 40 m"));
	}
	static LevelLogic2 Nuts() { return GameLogic.instance.transform.Find("LevelLogic").GetComponent<LevelLogic2>(); }

	[Fact]
	public void PauseMenuStopsTimeSavesRestartsAndQuits()
	{
		Scenes.Register();
		PlayerPrefs.SetInt("setSlot", 85);
		// Scene 2 of the registered set is Level1, as the name after Restart shows; slot 85
		// receives the save.
		Engine.LoadScene(2);
		Engine.Frames(2);
		UI.cutsceneRunning = true;
		Engine.Tap("escape");
		Assert.Null(Engine.OnScreen("Menu"));
		UI.cutsceneRunning = false;
		Engine.Tap("escape");
		Assert.True(Time.timeScale < 0.001f);
		Assert.True(Screen.showCursor);
		Assert.NotNull(Engine.OnScreen("Menu"));
		Click(Nth("slider", 0), 0.2f);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("MusicVolume"), 2);
		// Saving writes slot 85, restores time and shows Game saved for about three seconds.
		Assert.True(Engine.ClickOn("Save"));
		Assert.True(File.Exists(SaveFile(85)));
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Engine.OnScreen("Game saved"));
		Engine.Seconds(3.1f);
		Assert.Null(Engine.OnScreen("Game saved"));
		Engine.Tap("escape");
		Engine.ClickOn("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Screen.showCursor);
		GameLogic logic = GameLogic.instance;
		Engine.Tap("escape");
		Engine.ClickOn("Restart");
		Engine.Frames(2);
		Assert.NotSame(logic, GameLogic.instance);
		Assert.Equal("Level1", Application.loadedLevelName);
		Engine.Tap("escape");
		Engine.ClickOn("Exit");
		Engine.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// The music volume set from the pause menu holds in the main menu.
		Assert.Equal(0.2f, Camera.main.audio.volume, 2);
	}

	/// <summary>
	/// Reads the alpha, the fourth number, from a colour item's text: &lt;RGBA(1.000, 0.000, 0.000,
	/// 0.500)&gt; gives 0.5; no such item gives 0.
	/// </summary>
	static float Alpha() { ScreenItem i = Engine.OnScreen("RGBA("); return i == null ? 0 : float.Parse(i.text.Split(',')[3].Trim(' ', ')', '>'), CultureInfo.InvariantCulture); }

	[Fact]
	public void CameraFadeReachesItsTargetOverTheGivenTime()
	{
		Engine.Build(() => Scenes.MainCamera());
		Engine.Frame();
		// A camera with CameraFade draws nothing until a fade starts.
		Assert.Empty(Engine.ScreenItems);
		CameraFade.FadeOut(1);
		Engine.Seconds(0.5f);
		Assert.InRange(Alpha(), 0.4f, 0.6f);
		// The cover starts 10 beyond the corner at 0, 0 and is 10 wider and taller than the
		// screen, so it ends exactly at its far edges.
		Assert.Equal(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), Engine.OnScreen("RGBA(").rect);
		Engine.Seconds(0.6f);
		Assert.Equal(1, Alpha());
		Assert.True(Camera.main.GetComponent<CameraFade>().FadeComplete);
		CameraFade.FadeIn(2);
		for (int i = 0; i < 30; i++) Engine.Tap("x");
		Assert.InRange(Alpha(), 0.4f, 0.6f);
		Engine.Seconds(1.1f);
		Assert.Equal(0, Alpha(), 3);
		Camera.main.GetComponent<CameraFade>().StartFade(new Color(1, 0, 0, 0.5f), 0.5f);
		Engine.Seconds(0.6f);
		Assert.Equal("<RGBA(1.000, 0.000, 0.000, 0.500)>", Engine.OnScreen("RGBA(").text);
	}

	[Fact]
	public void RaceHudCountsDownFailsAndRestarts()
	{
		Engine.AddScene("Race", () => Level((g, p) =>
		{
			var f = p.AddComponent<Fastener>();
			f.kierunki = new[] { new GameObject("kierunek#1"), new GameObject("kierunek#2") };
			f.kierunki[0].transform.position = new Vector3(0, 0, 100);
			f.kierunki[1].transform.position = new Vector3(0, 0, 200);
			f.time = 2;
			f.tlo = Scenes.Blank("tlo");
			f.model = new GameObject("stone");
			f.model.SetActive(false);
		}));
		Engine.LoadScene(0);
		Engine.Frames(2);
		Assert.NotNull(Engine.OnScreen("0/2 checkpoints"));
		Assert.NotNull(Engine.OnScreen("<arrow>"));
		Engine.Seconds(2);
		ScreenItem failed = Engine.OnScreen("Mission failed");
		// The message sits at 710, 382 of a 1920 by 1080 layout scaled to the screen: at the
		// default 1280 by 960 that is about 473.3, 339.6.
		Assert.Equal(710f * Screen.width / 1920, failed.rect.x, 1);
		Assert.Equal(382f * Screen.height / 1080, failed.rect.y, 1);
		Assert.False(GameLogic.player.GetComponent<ThirdPController>().enabled);
		Fastener race = Fastener.instance;
		// The race restarts between 4.9 and 5.1 seconds after failing, with a new Fastener
		// instance.
		Engine.Seconds(4.9f);
		Assert.Same(race, Fastener.instance);
		Engine.Seconds(0.2f);
		Assert.NotSame(race, Fastener.instance);
		Assert.Null(Engine.OnScreen("Mission failed"));
		// With the hero at z 60, 40 short of the first checkpoint, it counts, and the clock is
		// reset to about 45 seconds.
		GameLogic.player.transform.position = new Vector3(0, 0, 60);
		Engine.Frames(2);
		Assert.NotNull(Engine.OnScreen("1/2 checkpoints"));
		Assert.InRange(Fastener.instance.time, 44, 45);
	}

	[Fact]
	public void TryAgainReloadsTheLevelFromTheSave()
	{
		Scenes.Register();
		PlayerPrefs.SetInt("setSlot", 86);
		Engine.LoadScene(2);
		Engine.Frames(2);
		GameLogic.player.transform.position = new Vector3(3, 0, 4);
		// The save in slot 86 holds the hero at x 3, z 4.
		GameLogic.instance.SaveGame(false);
		GameLogic.instance.ReSpawnPlayer();
		Engine.Frame();
		Assert.NotNull(Engine.OnScreen("Try again"));
		Engine.Seconds(4.1f);
		// About four seconds after the respawn LOAD is set, so the reload restores from the save.
		Assert.Equal(1, PlayerPrefs.GetInt("LOAD"));
		Assert.True(Engine.ClickOn("Try again"));
		Engine.Frames(2);
		Assert.Null(Engine.OnScreen("Try again"));
		Assert.Equal(0, PlayerPrefs.GetInt("LOAD"));
		Assert.Equal(3, GameLogic.player.transform.position.x, 1);
		Assert.Equal(4, GameLogic.player.transform.position.z, 1);
	}
}
