/*
 * Runs a cut scene made of Frame steps. After a three-second fade to black it places objects, sets
 * a start variable, takes camera and control from the player and plays each Frame, moving on when
 * a key is pressed. Past the last Frame it fades out again, restores control, sets an end variable
 * and sends End. The used and isEnding flags let each half happen once per component.
 */
using UnityEngine;

public class CutScene : MonoBehaviour {

	public Frame[] frames;
	public GameObject[] ObjectsToMove;
	public bool activateByTrigger;
	public Transform[] ObjectsStartPosition;
	
	public LogicVariable toSetOnStart;
	public LogicVariable toSetOnEnd;
	
	public LogicVariable[] toCheck;
	
	int currentframe = 0;
	float startTime;
	bool isRunning = false;
	bool isEnding = false;
	bool used = false;
	
	public bool start = false;
    public bool endLevel = false;
	
	void Awake()
	{
	}
	
	void Start () {
		if(start)
		UI.instance.cutScene = true;
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(activateByTrigger && col.tag=="Player")
		{
			Init();
		}
	}
	
	public void Init()
	{
		// Every variable in toCheck must match. A failing check returns before used is set, so a
		// later call can still start the scene.
		foreach(LogicVariable lv in toCheck)
		{
			if(!LevelLogic.CheckVariable(lv.Hash, lv.value)){
			return;
			}
		}
		if(used) return;
		used=true;

		CameraFade.FadeOut(3);
		
		start=false;
		
		// Preparation runs when the fade-out is done, so objects jump to their start poses while
		// the screen is black.
		Invoke("Preparation", 3);
		
		return;
	}

	public void ForceInit()
	{
		if(used) return;
		used=true;
		CameraFade.FadeOut(3);
		
		Invoke("Preparation", 3);
	}
	
	void Preparation()
	{		
		startTime = Time.time;
		
		// ObjectsStartPosition is matched to ObjectsToMove by index and needs at least as many
		// entries.
		for(int i = 0; i < ObjectsToMove.Length; i++){
			ObjectsToMove[i].transform.position = ObjectsStartPosition[i].position;
			ObjectsToMove[i].transform.rotation = ObjectsStartPosition[i].rotation;
		}
		
		LevelLogic.SetVariable(toSetOnStart);
		
		frames[currentframe].Init();
		GameLogic.player.GetComponent<ThirdPCamera>().enabled=false;
		GameLogic.player.GetComponent<ThirdPController>().SetControl(false);
		UI.instance.cutScene = true;
		Run();

		CameraFade.FadeIn(3);
	}
	
	void Run()
	{
		isRunning = true;
        UI.cutsceneRunning = true;
	}
	
	void Update()
	{
		if(isRunning)
		{
			frames[currentframe].Move();
			
			// startTime is set once in Preparation, so keys in the first two seconds of the whole
			// scene are ignored; after that, each key press moves one Frame on.
			if(Input.anyKeyDown && Time.time-startTime>2)
			{
				ChangeFrame();
			}
		}

		// While start is set, Init is retried every frame until its checks pass, and Init then
		// clears start.
		if(start)
		{
			Init();
		}
	}
	
	void ChangeFrame()
	{
		currentframe++;
		
		if(frames.Length<=currentframe)
		{
			// Stepping back keeps currentframe on the last Frame, so Update can keep calling Move
			// during the fade-out.
			currentframe--;
			StartEnd();
		}
		else
		{
			frames[currentframe].Init();
		}
	}
	
	void StartEnd()
	{
		if(isEnding) return;
		isEnding = true;
		CameraFade.FadeOut(3);
		
		Invoke("PreparationEnd", 3);
	}

	void PreparationEnd()
	{	
        if(endLevel)
        {  
            GameLogic.LoadNextLevel();
        }
		LevelLogic.SetVariable(toSetOnEnd);
		
		isRunning = false;
		UI.instance.showtext = false;
		UI.instance.cutScene = false;
		GameLogic.player.GetComponent<ThirdPCamera>().enabled=true;
		GameLogic.player.GetComponent<ThirdPController>().SetControl(true);
		
		CameraFade.FadeIn(3);
		// Goes to components on this GameObject that have an End method, such as Beahaviour; a
		// receiver is not required.
		SendMessage("End", SendMessageOptions.DontRequireReceiver);

        UI.cutsceneRunning = false;
	}
}
