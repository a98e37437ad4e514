using UnityEngine;
using System.Collections.Generic;

// One per level: player reference, points, save/load and respawn.
public class GameLogic : MonoBehaviour
{
	public static GameLogic instance;
	public static GameObject player;
	public static int points;
	public int pointsMultipler = 1;
	public List<GameObject> punchAble = new List<GameObject>();
	public Dictionary<int, Klatka> klatki = new Dictionary<int, Klatka>();

	void Awake()
	{
		instance = this;
	}

	System.Collections.IEnumerator Start()
	{
		// LOAD is set by the menu's Load and by HealthEnergy's Try again.
		if (PlayerPrefs.GetInt("LOAD", 0) != 1)
			yield break;
		PlayerPrefs.SetInt("LOAD", 0);
		// Replays one frame later, once every script of the level (cages, idle clips) has started.
		yield return 0;
		SaveData data = SaveSystem.Load();
		if (data == null)
			yield break;
		if (player)
		{
			player.transform.position = data.losPosition;
			player.transform.rotation = data.losRotation;
		}
		points = data.points;
		if (data.logicVariables != null)
			LevelLogic.LoadState(data.logicVariables);
	}

	public void SaveGame(bool b)
	{
		System.DateTime now = System.DateTime.Now;
		SaveData data = new SaveData();
		data.month = now.Month;
		data.day = now.Day;
		data.year = now.Year;
		data.time = now.ToString("HH:mm:ss");
		data.playerName = PlayerPrefs.GetString("slotName" + PlayerPrefs.GetInt("setSlot"));
		data.points = points;
		data.levelReached = Application.loadedLevel;
		data.levelReachedName = Application.loadedLevelName;
		if (player)
		{
			data.losPosition = player.transform.position;
			data.losRotation = player.transform.rotation;
		}
		data.logicVariables = LevelLogic.GetSaveData();
		SaveSystem.Save(data);
	}

	public void ReSpawnPlayer()
	{
		if (Fastener.instance != null)
		{
			// Race levels put the player back at the last visited checkpoint.
			player.transform.position = Fastener.instance.CurrentChekpoint();
			player.GetComponent<HealthEnergy>().health = 10;
			Animator anim = player.GetComponent<Animator>();
			// Cancels the pending kill() step that would disable the controller again.
			anim.StopAllCoroutines();
			anim.dead = false;
			ThirdPController controller = player.GetComponent<ThirdPController>();
			controller.enabled = true;
			controller.SetControl(true);
		}
		else
			player.GetComponent<HealthEnergy>().StartCoroutine("Respawn");
	}

	// Signed horizontal angle from the player's facing to the current checkpoint; -360 hides the arrow.
	public float ArrowAngle()
	{
		if (Fastener.instance == null || player == null)
			return -360;
		Transform p = player.transform;
		Vector3 to = Fastener.instance.kierunki[Fastener.instance.getCheckpoint()].transform.position - p.position;
		Vector3 forward = p.forward;
		to.y = 0;
		forward.y = 0;
		float a = Vector3.Angle(forward, to);
		return HelpClass.VectorDirection(forward, to, Vector3.up) < 0 ? -a : a;
	}

	public static void LoadNextLevel()
	{
		Loading_Screen.instance.LoadLevel(Application.loadedLevel + 1);
	}
}
