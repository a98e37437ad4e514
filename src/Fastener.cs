/*
 * Runs a timed checkpoint course: the player must approach the kierunki objects in order before
 * the time countdown reaches zero. Odleglosc repeats from Start and advances to the next
 * checkpoint within 55 units, refilling the time. Update counts down the time and two random stone
 * timers only outside cut scenes while the player controller is enabled. OnGUI draws a HUD scaled
 * from 1920 by 1080 and, at zero, shows the failure text, disables the controller and schedules a
 * reload. CheckKierunek and CurrentChekpoint keep a separate visited count used for respawn
 * positions.
 */
using System;
using UnityEngine;

public class Fastener : MonoBehaviour {
	
	public GameObject[] kierunki;
	public bool[] kierunekCheck;
	/// <summary>
	/// Index of the checkpoint to reach next, also shown in the HUD as the count reached.
	/// </summary>
	int currentKierunek = 0;
	public float time;
	public GUIStyle style;
	float ratio;
	float ratio1;
	public GameObject stone;
	public GameObject model;
	public ThirdPController controller;
	/// <summary>
	/// Seconds until the next stone warning: 15 at first, then an integer from 20 to 39.
	/// </summary>
	float rand = 15;
	/// <summary>
	/// Counts down only while StopStone is set, then turns the stone off and resets to an integer
	/// from 12 to 19.
	/// </summary>
	float rand2 = 10;
	bool StopStone = false;
	public AudioClip kupka;
	/// <summary>
	/// Counts CheckKierunek calls and is independent of currentKierunek.
	/// </summary>
	int visitedKierunek = 0;

	public Texture tlo;

	void Awake() {
		// Set in Awake, so instance is in place before any Start runs.
		instance = this;
	}

	void Start() {
		kierunekCheck = new bool[kierunki.Length];
		for (int n = 0; n < kierunekCheck.Length; n++) {
			kierunekCheck[n] = false;
		}

		ratio = Screen.width/1920f;
		ratio1 = Screen.height/1080f;
		InvokeRepeating("Odleglosc", 0.1f, 0.01f);
	}
	
	void OnGUI() {
		
		if (!UI.instance.cutScene) {
			
			ratio = Screen.width/1920f;
			ratio1 = Screen.height/1080f;
			// The rects below are in 1920 by 1080 units, and the matrix scales them to the screen.
			// E.g. at 1280 by 720 both ratios are 2/3.
			GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(1 * ratio,1 * ratio1, 1));
			style.fontSize  = 40;
			GUI.DrawTexture(new Rect(1384, -2.7999954f, 540, 150), tlo);
			GUI.DrawTexture(new Rect(-46.40001f, -2.7999954f, 500, 110), tlo);
			GUI.Label(new Rect(1470.4f, -24.400002f, 400, 200), time.ToString("f1") + TextManager.GetText("SECONDS") + " " + "\n" + currentKierunek  + "/" + kierunki.Length + TextManager.GetText("CHECKPOINTS"), style);
			style.fontSize  = 50;
			
			style.alignment = TextAnchor.MiddleRight;
			style.alignment = TextAnchor.MiddleLeft;
			GUI.Label (new Rect (11.199997f, -24.400002f, 540, 150),  TextManager.GetText("POINTS") + " " + GameLogic.points, style);
			if (GameLogic.instance.pointsMultipler > 1)
				GUI.Label (new Rect (11.199997f, 116f, 540, 150), "x " + GameLogic.instance.pointsMultipler + "!" , style);
			
			// The enabled check schedules restart only once, because the controller is disabled
			// right after and later OnGUI calls skip the Invoke.
			if(time <= 0) {
				time = 0;
				style.fontSize  = 70;
				style.alignment = TextAnchor.MiddleCenter;
				GUI.DrawTexture(new Rect(560, 367, 800, 130), tlo);
				GUI.Label (new Rect (710, 382, 500, 100),TextManager.GetText("MISSION_FAILED"), style);
				if(GameLogic.player.GetComponent<ThirdPController>().enabled) {
					Invoke("restart", 5);
				}
				GameLogic.player.GetComponent<ThirdPController>().enabled = false;

				
				
			}

		}
	}
	
	void Update(){
		
		// Disabling the controller on failure freezes every timer here.
		if (!UI.instance.cutScene && GameLogic.player.GetComponent<ThirdPController>().enabled) {
			
			if(rand2 < 0) {
				Invoke("SpawnStoneOff", 0.01f);
				rand2 = UnityEngine.Random.Range(12, 20);
				StopStone = false;
			}
			if(StopStone) {
				rand2 -= Time.deltaTime;
			}
			
			// Warns first and shows the stone one second later. Setting StopStone starts the rand2
			// countdown that turns it off again.
			if(rand < 0) {
				warnMoose();
				Invoke("SpawnStone", 1);
				rand = UnityEngine.Random.Range(20, 40);
				StopStone = true;
			}
			rand -= Time.deltaTime;
			time -= Time.deltaTime;

		}
		
	}
	
	void Odleglosc() {

		// Passing within 55 units advances to the next checkpoint and resets the timer. The value
		// depends on the level and on which checkpoint was reached, 45 s by default. On the last
		// checkpoint the index stays put, and each tick within range resets the timer again.
		if(Vector3.Distance(gameObject.transform.position, kierunki[currentKierunek].transform.position) < 55 && currentKierunek <= kierunki.Length-1){
			
			// Names are checked on the checkpoint just reached, before the index moves. Level2
			// gives 100 s at kierunek#19 and 240 s at kierunek#20, Level3 gives 120 s at
			// kierunek#24, Level6 gives 80 s at any checkpoint, and Level5 gives 140 s at
			// kierunek#56.
			if(kierunki[currentKierunek].name == "kierunek#19" && Application.loadedLevelName == "Level2"){
				if (currentKierunek != kierunki.Length-1)
					currentKierunek++;
				time = 100;
			}	
			else if(kierunki[currentKierunek].name == "kierunek#20" && Application.loadedLevelName == "Level2") {
				if (currentKierunek != kierunki.Length-1)
					currentKierunek++;
				time = 240;
			}
			else if(kierunki[currentKierunek].name == "kierunek#24" && Application.loadedLevelName == "Level3"){
				if (currentKierunek != kierunki.Length-1)
					currentKierunek++;
				time = 120;
			}
			else if(Application.loadedLevelName == "Level6"){
				if (currentKierunek != kierunki.Length-1)
					currentKierunek++;
				time = 80;
			}
			else if(kierunki[currentKierunek].name == "kierunek#56" && Application.loadedLevelName == "Level5"){
				if (currentKierunek != kierunki.Length-1)
					currentKierunek++;
				time = 140;
			}
			else {
				if (currentKierunek != kierunki.Length-1)
					currentKierunek++;
				time = 45;
			}
		}
	}
	
	/// <summary>
	/// Clears the score and reloads the current scene.
	/// </summary>
	void restart() {
		GameLogic.points = 0;
		Debug.Log("Respawn");
		Application.LoadLevel(Application.loadedLevelName);
	}

	void SpawnStone() {
		if (!UI.instance.cutScene) {
			model.SetActive(true);
		}
	}
	
	void SpawnStoneOff() {
		if (!UI.instance.cutScene) {
			model.SetActive(false);
		}
	}

	public void warnMooseCage() {
		if (!UI.instance.cutScene) {
			UI.instance.Showtext(TextManager.GetText("CAGE_WARNING"), AvatarM.Mucha);
			Invoke("offTxt", 5);
		}
	}

	void warnMoose() {
		if (!UI.instance.cutScene) {
			UI.instance.Showtext(TextManager.GetText("STONE_WARNING"), AvatarM.Mucha);
			Invoke("offTxt", 4);
		}
	}

	void offTxt() {
		UI.instance.showtext = false;
	}
	
	void OnParticleCollision(GameObject other) {
		gameObject.audio.PlayOneShot(kupka);
	}

	public int getCheckpoint() {
		return currentKierunek;
	}

	public void CheckKierunek() {
		// Marks slots in call order, whichever checkpoint caused the call, so it may be called at
		// most kierunki.Length times.
		kierunekCheck[visitedKierunek] = true;
		visitedKierunek ++;
	}

	public static Fastener instance;

	/// <summary>
	/// With nothing visited, it reloads the level and returns the first checkpoint. Otherwise it
	/// takes x and z from the first child of the last visited checkpoint and y from the checkpoint
	/// itself. E.g. a child at (5,0,8) and a checkpoint at (3,2,7) give (5,2,8).
	/// </summary>
	public Vector3 CurrentChekpoint() {

		if (visitedKierunek == 0) {
			restart();
			return kierunki[0].transform.position;
		} else {

			Vector3 pozKierunek = kierunki[visitedKierunek - 1].transform.GetChild(0).transform.position;
			Vector3 pozRespawn = kierunki[visitedKierunek - 1].transform.position;
			
			pozRespawn = new Vector3(pozKierunek.x, pozRespawn.y, pozKierunek.z);
			Debug.Log(pozRespawn + " " + pozKierunek);
			
			
			return pozRespawn;
		}

	}
}
