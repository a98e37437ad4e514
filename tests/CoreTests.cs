using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
	/// <summary>
	/// Reassigned by the Level1 builder on every load, so after a reload it refers to the new hero,
	/// which is the one the restore moves.
	/// </summary>
	GameObject player;

	// GameLogic comes first, so its Start runs before the Start of what more adds.
	void AddLevel<T>(System.Action more = null) where T : LevelLogic
	{
		Engine.AddScene("MainMenu", () => { });
		Engine.AddScene("Level1", () =>
		{
			new GameObject("GameLogic").AddComponent<GameLogic>();
			new GameObject("LevelLogic").AddComponent<T>();
			player = new GameObject("SuperLos");
			GameLogic.player = player;
			if (more != null) more();
		});
	}

	[Fact]
	public void SaveGameThenLoadRestoresPositionPointsAndFreedCages()
	{
		Klatka[] cages = new Klatka[3];
		AddLevel<LevelLogic3>(() =>
		{
			for (int i = 0; i < 3; i++)
			{
				Animation anim = new GameObject("klatka" + i).AddComponent<Animation>();
				anim.playAutomatically = false;
				anim.clip = Scenes.Clip("klatka", 1);
				cages[i] = anim.gameObject.AddComponent<Klatka>();
				cages[i].id = i;
			}
		});
		// Slot 91 is the slot SaveGame and Load use, and its name Ala comes back as the save's
		// playerName.
		PlayerPrefs.SetInt("setSlot", 91);
		PlayerPrefs.SetString("slotName91", "Ala");
		try
		{
			Engine.LoadScene(1);
			Engine.Frames(1);
			player.transform.position = new Vector3(1, 2, 3);
			GameLogic.points = 7;
			cages[0].WasHitted();
			cages[2].WasHitted();
			GameLogic.instance.SaveGame(false);

			GameLogic.points = 0;
			// LOAD set to 1 makes the reloaded level restore from the save; it reads 0 again once
			// the restore has run.
			PlayerPrefs.SetInt("LOAD", 1);
			Engine.LoadScene(1);
			Engine.Frames(2);
			Assert.Equal(new Vector3(1, 2, 3), player.transform.position);
			Assert.Equal(7, GameLogic.points);
			Assert.True(cages[0].animation.IsPlaying("klatka"));
			Assert.False(cages[1].animation.IsPlaying("klatka"));
			Assert.True(cages[2].animation.IsPlaying("klatka"));
			Assert.Equal(0, PlayerPrefs.GetInt("LOAD"));
			SaveData data = SaveSystem.Load();
			Assert.Equal("Ala", data.playerName);
			// levelReached is the index of the scene the save came from: Level1 is 1.
			Assert.Equal(1, data.levelReached);
			Assert.Equal("Level1", data.levelReachedName);
		}
		finally { File.Delete(SaveFile(91)); }
	}

	[Fact]
	public void LoadRefusesAFileHoldingAnotherType()
	{
		PlayerPrefs.SetInt("setSlot", 91);
		Directory.CreateDirectory(System.IO.Path.GetDirectoryName(SaveFile(91)));
		// A serialized LogicVariable sits in the slot file where SaveData is expected, so Load
		// gives null and logs the error.
		using (Stream s = File.Create(SaveFile(91))) new BinaryFormatter().Serialize(s, new LogicVariable { name = "x" });
		try
		{
			Assert.Null(SaveSystem.Load());
			Assert.Contains("* Error loading", Engine.Log);
		}
		finally { File.Delete(SaveFile(91)); }
	}

	[Fact]
	public void LevelLogicSetsChecksSavesAndReplaysVariables()
	{
		AddLevel<LevelLogic5>();
		Engine.LoadScene(1);
		// Variables are keyed by the hash of their name, and one that was never set checks as 0.
		int hash = "DzieciakZRamienia".GetHashCode();
		Assert.True(LevelLogic.CheckVariable(hash, 0));
		LevelLogic.SetVariable(new LogicVariable { name = "DzieciakZRamienia", value = 1 });
		LevelLogic.SetVariable(new LogicVariable { name = "", value = 5 });
		Assert.True(LevelLogic.CheckVariable(hash, 1));
		// Save data is a flat array of hash and value pairs; the empty-named variable set above
		// leaves no pair in it.
		int[] saved = LevelLogic.GetSaveData();
		Assert.Equal(new[] { hash, 1 }, saved);

		Engine.LoadScene(1);
		Assert.True(LevelLogic.CheckVariable(hash, 0));
		LevelLogic.LoadState(saved);
		Assert.True(LevelLogic.CheckVariable(hash, 1));
	}

	[Fact]
	public void TextManagerSwitchesLanguage()
	{
		new GameObject("Texts").AddComponent<TextManager>();
		Assert.Equal("New game", TextManager.GetText("NEWGAME"));
		// Language 0 is Polish: changeLang applies it and stores its name under jezyk.
		TextManager.setLang(0);
		TextManager.changeLang();
		Assert.Equal("Polski", PlayerPrefs.GetString("jezyk"));
		Assert.Equal("Nowa gra", TextManager.GetText("NEWGAME"));
		Assert.Equal("", TextManager.GetText("NO_SUCH_KEY"));
	}

	[Fact]
	public void DeleteSaveShiftsLaterSlotsDown()
	{
		// SaveSlots 95 counts slots 0 to 94, with files for 92 to 94 only: deleting 92 moves 93
		// and 94 down one, leaves a count of 94 and removes file 94.
		PlayerPrefs.SetInt("SaveSlots", 95);
		for (int i = 92; i < 95; i++)
		{
			PlayerPrefs.SetInt("setSlot", i);
			PlayerPrefs.SetString("slotName" + i, "P" + i);
			SaveSystem.Save(new SaveData { points = i });
		}
		try
		{
			SaveSystem.DeleteSave(92);
			Assert.Equal(94, PlayerPrefs.GetInt("SaveSlots"));
			Assert.Equal("P93", PlayerPrefs.GetString("slotName92"));
			PlayerPrefs.SetInt("setSlot", 92);
			Assert.Equal(93, SaveSystem.Load().points);
			PlayerPrefs.SetInt("setSlot", 93);
			Assert.Equal(94, SaveSystem.Load().points);
			Assert.False(File.Exists(SaveFile(94)));
		}
		finally { for (int i = 92; i < 95; i++) File.Delete(SaveFile(i)); }
	}

	[Fact]
	public void LevelLoadKeepsTheLoaderAndFadesTheNewLevelIn()
	{
		CameraFade fade = null;
		Engine.AddScene("MainMenu", () =>
		{
			new GameObject("Loading").AddComponent<Loading_Screen>();
			new GameObject("Menu thing");
		});
		Engine.AddScene("Level1", () =>
		{
			var cam = new GameObject("Main Camera") { tag = "MainCamera" };
			cam.AddComponent<Camera>();
			fade = cam.AddComponent<CameraFade>();
		});
		Engine.LoadScene(0);
		Engine.Frames(1);
		GameObject thing = GameObject.Find("Menu thing");
		Loading_Screen loader = Loading_Screen.instance;
		loader.LoadLevel("Level1");
		// Loading Level1 through the loader destroys the menu object, which then compares equal to
		// null as a destroyed object does, while the loader stays.
		Engine.Frames(2);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.True(thing == null);
		Assert.True(loader != null);
		Assert.Contains(Engine.ScreenItems, i => i.kind == "texture" && i.rect.width == Screen.width);
		Engine.Seconds(0.2f);
		Assert.False(fade.FadeComplete);

		// Going back to the menu destroys the loader too.
		loader.LoadMenu();
		Engine.Frames(2);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(loader == null);
	}
}
