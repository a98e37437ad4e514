/*
 * Draws the in-game HUD and pause menu with immediate-mode GUI and is reached elsewhere through
 * the static instance set in Awake. Awake builds the face and horn rectangles from the screen size
 * once, Start unpauses and loads the localized labels, and Update toggles the pause on Escape.
 * OnGUI draws either the menu alone or the dialogue box, level counters, compass and health
 * display. Showtext and both FlyText overloads drive the dialogue box through showtext, text,
 * avatar and showmuchatext.
 */
using System.Collections;
using UnityEngine;

internal class UI : MonoBehaviour 
{
	public Font font, font2;
	
	public Texture2D szyszka;
	
	private bool showMenu;
	
	public float startarrowRotation=90;
	
	Vector2 healthenergySize=new Vector2(256,148);
	
	private string MENU, MUSIC, SOUND, RESUME, QUIT, SAVE, GAMESAVED, RESTART;
	
	public bool showmuchatext=false;
	
	public static UI instance=null;
	
	/// <summary>
	/// Read once when the component is created, so the sliders start at the current global volumes.
	/// </summary>
	float hMusicSliderValue=Music.musicVolume;		
	float hSoundSliderValue=FXArea.soundVolume;		
	
	HealthEnergy HE;
	
	LevelLogic2 LL2;
	LevelLogic3 LL3;
	
	public bool ShowMenu { get { return showMenu; } }
	
	public bool showtext=false;
	public string text="";
	public bool cutScene = false;
	public Texture2D texture;
	public Texture2D dymek;
	public Texture2D[] avatars;
	public Texture2D[] healthImages;
	public Texture2D arrow;
	public Texture2D kompas_tlo;
	public Texture2D healthFull;
	public Texture2D healthEmpty;
	public Texture2D energyFull;
	public Texture2D energyEmpty;
	public GameObject car;
	
	public GUIStyle GUIfontStyle;

	Rect mooseFace, energyLeftHorn, healthRighHorn, HESizeRect, counterRect;

	public AvatarM avatar;
	
	bool showSaveGame = false;
	
	public float scale = 0.1f; // skala mordy losia
	
	public Texture2D klatka;

	public static bool cutsceneRunning=false;
	
	// Use this for initialization
	public void Awake () 
	{
		instance=this;

		if (Application.loadedLevelName == "Bonus" || Application.loadedLevelName == "Bonus_menu")
		{
			// Bonus levels use a shorter horn graphic, and their horns are also moved 70 pixels
			// toward the face below.
			healthenergySize = new Vector2 (256,70);
		}
		
		// Each field is set only when the LevelLogic child holds that subclass, and OnGUI uses a
		// non-null LL2 or LL3 to decide which counter to draw.
		if (gameObject.transform.Find("LevelLogic")) LL2=gameObject.transform.Find("LevelLogic").GetComponent<LevelLogic2>();
		if (gameObject.transform.Find("LevelLogic")) LL3=gameObject.transform.Find("LevelLogic").GetComponent<LevelLogic3>();
		
		float aspect = 1.5309973f; // mobby face aspect ratio
		float faceSize = Screen.width * scale;
		float faceSizeX = faceSize * aspect;
		// At 1920 pixels wide with scale 0.1, the face is 192 high and about 294 wide, starting at
		// x of about 813.
		mooseFace = new Rect(Screen.width / 2 - faceSizeX/2, 0, faceSizeX, faceSize);
		
		// Horn sizes are authored for a 1920-pixel width, so at 1280 a 256 by 148 horn becomes
		// about 171 by 99.
		Vector2 size = healthenergySize * Screen.width / 1920.0f;
		// Only the y values survive; both x values are replaced below, placing the horns against
		// the sides of the face.
		Vector2 healthPos = new Vector2(100, faceSize * 0.05f);
		Vector2 energyPos = new Vector2(-100, faceSize * 0.05f);
		

		if (Application.loadedLevelName == "Bonus" || Application.loadedLevelName == "Bonus_menu")
		{
			healthPos.x = Screen.width / 2 + faceSizeX/2 - 70.0f;
			energyPos.x = Screen.width / 2 - faceSizeX/2 - size.x + 70.0f;
		}
		else 
		{
			healthPos.x = Screen.width / 2 + faceSizeX/2;
			energyPos.x = Screen.width / 2 - faceSizeX/2- size.x;
		}
		
		energyLeftHorn = new Rect(energyPos.x, energyPos.y, size.x, size.y);
		healthRighHorn = new Rect(healthPos.x, healthPos.y, size.x, size.y);
		
		HESizeRect = new Rect (0,0, size.x, size.y);
		GUIfontStyle = new GUIStyle();
		GUIfontStyle.font = font;
		GUIfontStyle.normal.textColor = new Color32(251, 185, 41, 255);
		GUIfontStyle.fontSize = Screen.height/15;
		
		counterRect = new Rect (0, Screen.height * 2.5f/15f, 500, 50);
	}
	
	void Start()
	{
		// Every level starts unpaused with the cursor locked, which needs GameLogic.player to
		// exist already.
		ResumeGame();
		HE=GameLogic.player.GetComponent<HealthEnergy>();
		
		MENU = TextManager.GetText("MENU");
		MUSIC = TextManager.GetText("MUSIC");
		SOUND = TextManager.GetText("SOUND");
		RESUME = TextManager.GetText("RESUME");
		QUIT = TextManager.GetText ("EXIT");
		SAVE = TextManager.GetText ("SAVE");
		GAMESAVED = TextManager.GetText ("GAMESAVED");
		RESTART = TextManager.GetText("RESTART");
	}
	
	void  ResumeGame()
	{
		Screen.showCursor = false;
        Screen.lockCursor = true;
        Time.timeScale = 1;
        showMenu = false;
        GameLogic.player.audio.mute = false;
        ThirdPCamera.active=true;
		
		// The car in Level4 is fully frozen while paused, so its constraints are lifted on resume.
		if (Application.loadedLevelName == "Level4")
			car.rigidbody.constraints =  RigidbodyConstraints.None;
		
		if (GameLogic.player.GetComponent<ThirdPCamera>())
		{
			GameLogic.player.GetComponent<ThirdPCamera>().enabled = true;
			GameLogic.player.GetComponent<ThirdPController>().SetControl(true);
		}
	}
	
	void StopGame()
	{
		Screen.showCursor = true;
        Screen.lockCursor = false;
        // Time is scaled to a tiny positive value rather than zero, so scaled time keeps
        // advancing, very slowly.
        Time.timeScale = 0.000001f;
        GameLogic.player.audio.mute = true;
        showMenu = true;
        ThirdPCamera.active=false;
		
		if (Application.loadedLevelName == "Level4")
			car.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ| RigidbodyConstraints.FreezeRotationX| RigidbodyConstraints.FreezeRotationY| RigidbodyConstraints.FreezePositionX| RigidbodyConstraints.FreezePositionY| RigidbodyConstraints.FreezePositionZ;
		
		if (GameLogic.player.GetComponent<ThirdPCamera>()){
			GameLogic.player.GetComponent<ThirdPCamera>().enabled = false;
			GameLogic.player.GetComponent<ThirdPController>().SetControl(false);
		}
	}
	
	void Update()
	{
		// The static cutsceneRunning flag blocks both opening and closing the menu.
		if (Input.GetKeyDown("escape")&&!cutsceneRunning)
		{				
			if (showMenu)
	            ResumeGame();
	        else
	            StopGame();
		}
	}
	
	void MakeMenu()
	{
		
		GUI.BeginGroup(new Rect(Screen.width/2 - 100, Screen.height/2 - 125, 200, 250));
		GUI.Box (new Rect(0, 0, 200,250), MENU);
		
		GUI.Box (new Rect(15, 30, 170, 40), MUSIC);	
	    hMusicSliderValue = GUI.HorizontalSlider(new Rect(20, 50, 160, 20), hMusicSliderValue, 0, 1);
		Music.MusicVolume(hMusicSliderValue);

	    GUI.Box (new Rect(15, 80, 170, 40), SOUND);
	    hSoundSliderValue = GUI.HorizontalSlider(new Rect(20, 100, 160, 20), hSoundSliderValue, 0, 1);
		FXArea.SoundVolume(hSoundSliderValue);
                 	   
    	if (GUI.Button (new Rect(20, 130, 160, 20), SAVE))
    	{
    		GameLogic.instance.SaveGame(false);
			// ResumeGame restores a time scale of 1 in the same call, so the WaitForSeconds in
			// HideSaveGame runs in normal time and the message shows for about 3 seconds.
			StartCoroutine(HideSaveGame());
			ResumeGame ();
		}  	   
    	else if (GUI.Button (new Rect(20, 160, 160, 20), RESTART))
    	{
    		Loading_Screen.instance.LoadLevel(Application.loadedLevel);
		}
    	else if (GUI.Button (new Rect(20, 190, 160, 20), QUIT))
    	{
			Loading_Screen.instance.LoadMenu();
		}
    	else if (GUI.Button (new Rect(20, 220, 160, 20), RESUME))
    	{
    		ResumeGame();
		}
	    GUI.EndGroup ();
	}
		
	void OnGUI()
	{
		GUI.skin.font = font;
		
		if (showMenu)
		{
			MakeMenu();
			// Returning here hides the whole HUD while the menu is open.
			return;
		}
		
		if (showtext)
		{
			// The dialogue box is drawn before the cutScene check, so it also shows during cut
			// scenes.
			ShowOkno();
		}
		
		if(!cutScene)
		{
			GUIfontStyle.font = font2;
			
			//NUTS FOR LEVEL 2
			if (LL2 && LL2.currentBag != null)
			{
				// The nut counter appears only after WorekNaRamie has attached a bag.
				GUI.DrawTexture(new Rect(0, Screen.height * 2.5f/15f, szyszka.width/4, szyszka.height/4), szyszka);
				GUI.Label(new Rect(75, Screen.height * 2.7f/15f, 500, 50), LL2.PickedNuts + "/" + LL2.nutsToPick, GUIfontStyle);
			}
			
			//CAGES FOR LAST LEVEL
			if (LL3) 
			{
				GUI.DrawTexture(new Rect(0, Screen.height * 2.5f/15, 50, 50), klatka);
				GUI.Label(new Rect(60, Screen.height * 2.5f/15, 50,50), LL3.free + "/13", GUIfontStyle);
				
				// Draws one row per entry in distList, each 55 pixels below the previous, starting
				// under the freed count.
				for (int i=0; i< CageHunter.instance.distList.Count; i++)
				{
					GUI.DrawTexture(new Rect(Screen.width - 200 * 1, Screen.height * 2.5f/15 + (i+1) * 55, 50, 50), klatka);
					GUI.Label(new Rect(Screen.width - 150, Screen.height * 2.5f/15 + (i+1) * 55, 200,50), " "+CageHunter.instance.distList[i].ToString("f0") + " m", GUIfontStyle);
				}
			}
			
			GUIfontStyle.font = font;
			// Screen.width/2 is integer division before scaling, so a 1920 by 1080 screen puts the
			// compass centre at 1728, 972.
			Vector2 pos = new Vector2(Screen.width/2*1.8f, Screen.height/2*1.8f);
			float arrowAngle = GameLogic.instance.ArrowAngle();
			float size = 50;
			
			if (Application.loadedLevelName != "Bonus" && Application.loadedLevelName != "Bonus_menu")
			{
				GUI.DrawTexture(new Rect(pos.x-size,pos.y-size,2*size, 2*size), kompas_tlo);
			}
			
			if (Application.loadedLevelName != "Bonus" && Application.loadedLevelName != "Bonus_menu")
			{
				HE=GameLogic.player.GetComponent<HealthEnergy>();
				int face=0;
				// Health 10 picks image 4, 7 up to 10 picks 3, 5 up to 7 picks 2, 3 up to 5 picks
				// 1, and anything lower picks 0.
				if (HE.health==10) face=4;
				else if (HE.health>=7) face=3;
				else if (HE.health>=5) face=2;
				else if (HE.health>=3) face=1;
				else face=0;

				GUI.DrawTexture(mooseFace, healthImages[face]);
				
				GUI.DrawTexture(healthRighHorn, healthFull);
				// The full texture is drawn first, then the empty one is clipped by a group whose
				// height is the missing fraction; with Energy01 at 0.25, the top 75 percent shows
				// empty. The right-hand rect takes Energy01 and the left-hand one takes Health01.
				GUI.BeginGroup(new Rect(healthRighHorn.x, healthRighHorn.y, healthRighHorn.width, healthRighHorn.height * Mathf.Clamp01(1-HE.Energy01)));
				GUI.DrawTexture(HESizeRect, healthEmpty);
				GUI.EndGroup();
				
				GUI.DrawTexture(energyLeftHorn, energyFull);
				GUI.BeginGroup(new Rect(energyLeftHorn.x, energyLeftHorn.y, energyLeftHorn.width, energyLeftHorn.height * Mathf.Clamp01(1-HE.Health01)));
				GUI.DrawTexture(HESizeRect, energyEmpty);
				GUI.EndGroup();
			}
			else
			{
				HE=GameLogic.player.GetComponent<HealthEnergy>();
				
				
				int face=0;
				if (HE.health==10) face=4;
				else if (HE.health>=7) face=3;
				else if (HE.health>=5) face=2;
				else if (HE.health>=3) face=1;
				else face=0;
				
				GUI.DrawTexture(healthRighHorn, healthFull);
				GUI.BeginGroup(new Rect(healthRighHorn.x, healthRighHorn.y, healthRighHorn.width, healthRighHorn.height * ((10 - HE.energy)/10)));
				GUI.DrawTexture(HESizeRect, healthEmpty);
				GUI.EndGroup();
				
				GUI.DrawTexture(energyLeftHorn, energyFull);
				GUI.BeginGroup(new Rect(energyLeftHorn.x, energyLeftHorn.y, energyLeftHorn.width, energyLeftHorn.height * ((10 - HE.health)/10)));
				GUI.DrawTexture(HESizeRect, energyEmpty);
				GUI.EndGroup();
			}
			
			if (showSaveGame) 
			{
				GUI.Box(new Rect (Screen.width/2 - 75, Screen.height/2 - 10, 150, 20), GAMESAVED);
			}
			
			if(arrowAngle>-360)
			{
				// RotateAroundPivot changes GUI.matrix for the rest of this OnGUI call, which is
				// why the arrow is the last thing drawn.
				GUIUtility.RotateAroundPivot(arrowAngle%360+startarrowRotation, pos);
				
				if (Application.loadedLevelName != "Bonus" && Application.loadedLevelName != "Bonus_menu")
				{
					GUI.DrawTexture(new Rect(pos.x-size,pos.y-size,2*size, 2*size), arrow);
				}
				
				
			}	
		}
	}
	
	
		private IEnumerator HideSaveGame()
	{
		showSaveGame = true;
		yield return new WaitForSeconds (3);
		showSaveGame = false;
	}
	
	void ShowOkno()
	{
		// The cast truncates before multiplying, so a height of 1080 gives 18, 2160 gives 36, and
		// anything below 1024 gives 0.
		GUI.skin.label.fontSize=(int)(Screen.height/1024f)*18;
		GUI.skin.label.alignment=TextAnchor.UpperLeft;
		Rect rect = new Rect(0, Screen.height*0.8f, Screen.width*0.2f, Screen.height*0.2f);
		if((int)avatar<avatars.Length)
			GUI.DrawTexture(rect,avatars[(int)avatar]);
		rect = new Rect(Screen.width*0.2f, Screen.height*0.75f, Screen.width*0.7f*0.5f, Screen.height*0.4f*0.5f);
		GUI.DrawTexture(rect,dymek);
		Rect textRect = new Rect(Screen.width*0.23f, Screen.height*0.8f, Screen.width*0.31f, Screen.height*0.25f*0.5f);
		GUI.Label(textRect, text);
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		// Reuses the bubble rect's size, so the name label is 27 percent of the bubble's width and
		// 23 percent of its height.
		rect = new Rect(Screen.width*0.333f, Screen.height*0.77f, rect.width*0.27f, rect.height *0.23f);
		if(avatar.ToString()!="None")
			GUI.Label(rect, getName(avatar));
	}
	
	string getName(AvatarM avatar)
	{
		switch(avatar)
		{
			case AvatarM.Los:
			return TextManager.GetText("LOS_NAME");
			case AvatarM.Dzieciak:
			return TextManager.GetText("DZIECIAK_NAME");
			case AvatarM.General:
			return TextManager.GetText("GENERAL_NAME");
			case AvatarM.Mama:
			return TextManager.GetText("MAMA_NAME");
			case AvatarM.Mucha:
			return TextManager.GetText("MUCHA_NAME");
			case AvatarM.Ptak:
			return TextManager.GetText("PTAK_NAME");
			case AvatarM.Mysliwy:
			return TextManager.GetText("MYSLIWY_NAME");
		}
		return "";
	}

	public void Showtext(string s,AvatarM a){
		// Empty, a single space or null hides the box. Otherwise showmuchatext is cleared, so a
		// later FlyText(false) leaves this text on screen.
		if(s==string.Empty||s==" "||s==null)	showtext=false;
		else{
			showtext=true;
			avatar=a;
			text = s;
			showmuchatext=false;
		}
	}
	public static void FlyText(bool v)
	{
		if(v && !instance.showtext && !instance.cutScene)
		{
			// Random.Range with integer bounds excludes the upper one, so the key is MUCHA1 to
			// MUCHA4.
			instance.text = TextManager.GetText("MUCHA"+Random.Range(1,5));
			instance.avatar = AvatarM.Mucha;
			instance.showtext = true;
			instance.showmuchatext = true;
		}
		else
		{
			// Also reached when v is true but the box is busy, so calling FlyText(true) while its
			// own text shows hides it. Only text placed by a FlyText overload is hidden here.
			if(instance.showmuchatext)
				instance.showtext=false;
			instance.showmuchatext = false;
		}	
	}
	
	public static void FlyText(string key)
	{
		// Unlike FlyText(bool), this replaces whatever text is showing, even during a cut scene.
		instance.text = TextManager.GetText(key);
		instance.avatar = AvatarM.Mucha;
		instance.showtext = true;
		instance.showmuchatext = true;
	}

	public void checkCage(int i, GameObject obj)
	{
		
		if (LL3)
		{
			// With free at 5, checkCage(6, obj) warns and keeps obj, while checkCage(5, obj)
			// deactivates it.
			if ( LL3.free < i)
			{
				Fastener.instance.warnMooseCage();
			}
			else obj.SetActive(false);
		}
	}
}
