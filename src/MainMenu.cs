/*
 * Runs the main menu scene through Unity's immediate-mode GUI, with at most one panel open at a
 * time, chosen by currentMenu. Awake collects the scene's MenuObj components, which OnGUI labels
 * each frame. SetMenu is called from outside to open a panel anchored at a screen point whose y is
 * measured from the bottom. OnGUI draws that panel and rebuilds currentRect in the same bottom-up
 * space. Update closes the panel on Escape or on a short click outside currentRect. Slot names,
 * quality and volumes come from PlayerPrefs, and shown text is cached from TextManager.
 */
using UnityEngine;

class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
	public string[] levels;
	public Font font;
	public GUISkin style;
	public GUISkin invisibleStyle;
	public Texture2D cross;
	private bool showDebugMode = false;
    private MenuObjType currentMenu = MenuObjType.None;
    /// <summary>
    /// The sliders start at whatever the static volume fields hold when this component is created.
    /// </summary>
    private float hMusicSliderValue = Music.musicVolume;
    private float hSoundSliderValue = FXArea.soundVolume;
    private string PlayerName = string.Empty;
    private Vector3 menuPos;
    /// <summary>
    /// Bounds of the open panel in Input.mousePosition space, with the origin at the bottom left.
    /// Update tests clicks against it to tell inside from outside.
    /// </summary>
    private Rect currentRect = new Rect(0, 0, 1, 1);
	public GUIStyle myStyle;
    /// <summary>
    /// Quality levels 0 to 4 mapped onto 0 to 1 in steps of 0.25.
    /// </summary>
    float hQualitySliderValue = 0;


    /// <summary>
    /// These strings are read in Start and again after each language switch. OnGUI only reads the
    /// fields, so it never calls TextManager itself.
    /// </summary>
    string LANG, SETTINGS, MUSIC, SOUND, NEWGAME, PLAYERNAME, LOADGAME, LOAD, EXITPROMT, EXIT, YES, NO, INFO, QUALITY, DELETEPROMT;

    /// <summary>
    /// lastChange lets Update ignore a mouse-up that arrives within 0.1 s of this call. Without
    /// that, the release of the click that opened the panel would count as an outside click.
    /// </summary>
    public void SetMenu(MenuObjType type, Vector3 pos)
    {
		lastChange = Time.time;
        currentMenu = type;
        menuPos = pos;
    }


    private Vector2 scrollPosition;
    /// <summary>
    /// Time of the last left-button press. Only presses released within 0.2 s count as clicks for
    /// closing a panel.
    /// </summary>
    private float lastTimeMouseDown;
    string[] PlayerNames;
    [SerializeField]
    MenuObj[] menuObjects;

	/// <summary>
	/// While promtdelete is true, the Drzwi panel shows the confirmation for slot promtdeleteslot
	/// instead of the slot list.
	/// </summary>
	private bool promtdelete = false;
	private int promtdeleteslot = -1;

	[SerializeField]
	private Texture Polski;
	[SerializeField]
	private Texture English;

	[SerializeField]
	Texture LogoIxvolix;

	public GameObject ptak;
    void Awake()
    {
        instance = this;

        // The search runs once, so a MenuObj created later gets no label in OnGUI.
        menuObjects = FindObjectsOfType(typeof(MenuObj)) as MenuObj[];

        // SaveSlots holds the slot count, and slotName0 to slotName(n-1) hold the names. The array
        // index equals the slot number used in SaveSystem file names.
        int num = PlayerPrefs.GetInt("SaveSlots", 0);
        PlayerNames = new string[num];

        for (int i = 0; i < num; ++i)
        {
            PlayerNames[i] = PlayerPrefs.GetString("slotName" + i, string.Empty);
        }

        // Quality defaults to level 2 when none is stored. The slider shows level / 4, so level 2
        // appears as 0.5.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Quality", 2));
        hQualitySliderValue = PlayerPrefs.GetInt("Quality", 2) * 1f / 4f;

        // OnGUI checks the same condition before drawing the bonus label and button over ptak.
        if(PlayerPrefs.GetInt("Bonus",0) == 1 && Application.levelCount>5)
        {
            ptak.SetActive(true);
        }
        
    }

    /// <summary>
    /// SaveSystem.DeleteSave also shifts later slots' files and names down by one. The names are
    /// then reread so list indices match the renumbered slots.
    /// </summary>
    private void DeleteSlot(int k)
    {
        SaveSystem.DeleteSave(k);
        int num = PlayerPrefs.GetInt("SaveSlots", 0);
        PlayerNames = new string[num];

        for (int i = 0; i < num; ++i)
        {
            PlayerNames[i] = PlayerPrefs.GetString("slotName" + i, string.Empty);
        }

    }

	// Use this for initialization
	void Start ()
	{
		// The cursor is shown and unlocked because every panel is driven by the mouse.
		Screen.showCursor = true;
		Screen.lockCursor = false;

		LANG = TextManager.GetText ("LANG");
		SETTINGS = TextManager.GetText ("SETTINGS");
		MUSIC = TextManager.GetText ("MUSIC");
		SOUND = TextManager.GetText ("SOUND");
		NEWGAME = TextManager.GetText ("NEWGAME");
		PLAYERNAME = TextManager.GetText ("PLAYERNAME");
		LOADGAME = TextManager.GetText ("LOADGAME");
		LOAD = TextManager.GetText ("LOAD");
		EXITPROMT = TextManager.GetText ("EXITPROMT");
		EXIT = TextManager.GetText ("EXIT");
		YES = TextManager.GetText ("YES");
		NO = TextManager.GetText ("NO");
		INFO = TextManager.GetText ("ABOUT");
        QUALITY = TextManager.GetText("QUALITY");
        DELETEPROMT = TextManager.GetText("DELETEPROMT");
	}

	// Update is called once per frame
	void Update ()
	{
		// Ctrl+L toggles a debug list with one button per entry in levels.
		if (Input.GetKeyDown (KeyCode.L) && Input.GetKey (KeyCode.LeftControl)) {
            showDebugMode = !showDebugMode;
		}

		// Escape closes any open panel, or opens the exit prompt when none is open. The prompt is
		// placed at the last menuPos passed to SetMenu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(currentMenu != MenuObjType.None)
				currentMenu = MenuObjType.None;
			else
				currentMenu = MenuObjType.Gnojek;
		}

        if (Input.GetMouseButtonDown(0))
        {
            lastTimeMouseDown = Time.time;
        }

        // A panel closes only if the left button is released outside currentRect, more than 0.1 s
        // after SetMenu, and less than 0.2 s after the press. Example: a panel opened at 4.0, then
        // a press at 5.00 and release at 5.15 outside it, closes it. A 0.3 s drag does not.
        if (Input.GetMouseButtonUp(0) && 
            !currentRect.Contains(Input.mousePosition) && 
            Time.time - lastChange > 0.1f && 
            Time.time - lastTimeMouseDown < 0.2f)
        {
            currentMenu = MenuObjType.None;
        }
	}

    float ratio;
    float ratio1;

	float lastChange;

	void OnGUI()
	{
        // Layout is written for a 960-pixel-high screen, and ratio1 scales sizes and fonts. At 720
        // px high, ratio1 = 0.75, so 30-point text becomes 22 (the cast truncates 22.5).
        ratio = Screen.width;
        ratio1 = Screen.height / 960f;

		// Font sizes are written into the skin on every OnGUI call, so they follow changes in
		// screen height.
		GUI.skin = style;
		GUI.skin.font = font;
		GUI.skin.label.fontSize = (int)(30 * ratio1);
		GUI.skin.button.fontSize = (int)(30 * ratio1);
		GUI.skin.box.fontSize = (int)(30 * ratio1);
		GUI.skin.textField.fontSize = (int)(30 * ratio1);

        if (showDebugMode)
        {

            // The area sits right of centre near the bottom. It is raised 40 px per level and
            // sized at 100 px per level.
            GUILayout.BeginArea(new Rect(Screen.width / 2 - 100 + Screen.width * 0.3f, Screen.height / 2 + Screen.height * 0.4f - levels.Length * 40, 200, levels.Length * 100));

            foreach (string e in levels)
            {
                if (GUILayout.Button(e))
                {
                    Loading_Screen.instance.LoadLevel(e);
                }
            }
            GUILayout.EndArea();
        }

        switch (currentMenu)
		{
            case MenuObjType.Klucz:
                {
                    // currentRect and the group describe the same 300x300 square. The group's GUI
                    // top is Screen.height - menuPos.y - 150, which mirrors to bottom-up y from
                    // menuPos.y - 150 to menuPos.y + 150.
                    currentRect = new Rect(menuPos.x - 100 * ratio1, menuPos.y - 150 * ratio1, 300 * ratio1, 300 * ratio1);

                    GUI.BeginGroup(new Rect(menuPos.x - 100 * ratio1, Screen.height - menuPos.y - 150 * ratio1, 300 * ratio1, 300 * ratio1));

                    GUI.Box(new Rect(0, 0, 300 * ratio1, 300 * ratio1), SETTINGS);


                    GUI.Box(new Rect(25 * ratio1, 60 * ratio1, 250 * ratio1, 60 * ratio1), MUSIC);

                    hMusicSliderValue = GUI.HorizontalSlider(new Rect(35 * ratio1, 100 * ratio1, 230 * ratio1, 20 * ratio1), hMusicSliderValue, 0, 1);
                    // This runs on every OnGUI call while the panel is open, so Music also writes
                    // PlayerPrefs each time, not only when the slider moves.
                    Music.MusicVolume(hMusicSliderValue);

                    GUI.Box(new Rect(25 * ratio1, 140 * ratio1, 250 * ratio1, 60 * ratio1), SOUND);

                    hSoundSliderValue = GUI.HorizontalSlider(new Rect(35 * ratio1, 180 * ratio1, 230 * ratio1, 20 * ratio1), hSoundSliderValue, 0, 1);
                    FXArea.SoundVolume(hSoundSliderValue);

                    GUI.Box(new Rect(25 * ratio1, 220 * ratio1, 250 * ratio1, 60 * ratio1), QUALITY);

                    hQualitySliderValue = GUI.HorizontalSlider(new Rect(35 * ratio1, 260 * ratio1, 230 * ratio1, 20 * ratio1), hQualitySliderValue, 0, 1);
                
                    // Snaps the slider to the nearest of five levels. For example, 0.6 gives
                    // (0.725 / 0.25) = 2.9, truncated to level 2, and the slider jumps to 0.5. A
                    // value of 1 gives 4.5, which truncates to 4.
                    int prevQuality = (int)((hQualitySliderValue + 0.125f) / 0.25f);

                    hQualitySliderValue = prevQuality * 1f / 4f;

                    // Level and PlayerPrefs change only when the snapped level differs from the
                    // active one, so dragging within a step does nothing.
                    if (QualitySettings.GetQualityLevel() != prevQuality)
                    {
                        QualitySettings.SetQualityLevel(prevQuality);
                        PlayerPrefs.SetInt("Quality", prevQuality);
                    }

                    

                    GUI.EndGroup();

                   
                    break;
                }
			case MenuObjType.Buty:
				{
						// The panel spans bottom-up y from menuPos.y - 80 to menuPos.y + 200, the
						// same area as the group below.
						currentRect = new Rect(menuPos.x - 100 * ratio1, menuPos.y - 80 * ratio1, 300 * ratio1, 280 * ratio1);

					GUI.BeginGroup(new Rect(menuPos.x - 100 * ratio1, Screen.height - menuPos.y - 200 * ratio1, 300 * ratio1, 280 * ratio1));

					GUI.Box(new Rect(0, 0, 300 * ratio1, 280 * ratio1), NEWGAME);

					GUI.Label(new Rect(15, 40 * ratio1, 200 * ratio1, 140 * ratio1), PLAYERNAME);
				
					// The name is limited to 10 characters.
					PlayerName = GUI.TextField(new Rect(15, 90 * ratio1, 170 * ratio1, 40 * ratio1), PlayerName, 10);

					// With an empty name, pressing Start does nothing.
					if (GUI.Button(new Rect(30, 150 * ratio1, 200 * ratio1, 80 * ratio1), "Start") && PlayerName != string.Empty)
					{
						// The new slot number is the current count. With 3 slots, setSlot becomes
						// 3, the name goes to slotName3 and SaveSlots becomes 4. setSlot tells
						// SaveSystem.Save which file to write.
						int num = PlayerPrefs.GetInt("SaveSlots", 0);

						PlayerPrefs.SetInt("setSlot", num);
						PlayerPrefs.SetString("slotName" + num, PlayerName);
						PlayerPrefs.SetInt("SaveSlots", ++num);
                            Loading_Screen.instance.LoadLevel("intro");
					}

					GUI.EndGroup();
					break;
				}
			case MenuObjType.Drzwi:
				{
						currentRect = new Rect(menuPos.x - 100 * ratio1, menuPos.y - 230 * ratio1, 600 * ratio1, 300 * ratio1);



				
					GUI.BeginGroup(new Rect(menuPos.x - 100 * ratio1, Screen.height - menuPos.y - 70 * ratio1, 600 * ratio1, 300 * ratio1));

					// The prompt replaces the slot list and names the slot through
					// PlayerNames[promtdeleteslot].
					if(promtdelete)
					{
						GUI.Box(new Rect(0,0,500 * ratio1, 150 * ratio1),DELETEPROMT+" "+PlayerNames[promtdeleteslot]+"?");

						if(GUI.Button(new Rect(30 * ratio1, 70 * ratio1, 200 * ratio1, 80 * ratio1),YES))
						{
							// DeleteSlot renumbers the later slots, then the prompt closes.
							DeleteSlot(promtdeleteslot);

							promtdelete = false;
						}
						if(GUI.Button(new Rect(250 * ratio1, 70 * ratio1, 200 * ratio1, 80 * ratio1),NO))
						{
							promtdelete = false;
						}
					}
					else
					{

					GUI.Box(new Rect(0, 0, 500 * ratio1, 300 * ratio1), LOADGAME);

					// Slot rows are 90 units apart, with 80-unit buttons, and the Y-position of
					// each row follows its index.
					scrollPosition = GUI.BeginScrollView(new Rect(0, 40, 500 * ratio1, 300 * ratio1), scrollPosition, new Rect(0, 0, 140 * ratio1, 350 * ratio1));

					for (int i = 0; i < PlayerNames.Length; ++i)
					{
						if (GUI.Button(new Rect(0, i * 90 * ratio1, 300 * ratio1, 80 * ratio1), PlayerNames[i]))
						{
                            // LOAD = 1 and setSlot pick the slot to restore. SaveSystem.Load reads
                            // that slot's file, and its levelReached selects the level to load.
                            PlayerPrefs.SetInt("LOAD", 1);
							PlayerPrefs.SetInt("setSlot", i);

                            Loading_Screen.instance.LoadLevel(SaveSystem.Load().levelReached);
						}
						// X only arms the prompt; the slot is deleted after YES on a later frame.
						if(GUI.Button(new Rect(300*ratio1, i * 90 * ratio1, 80 * ratio1, 80 * ratio1), "X"))
						{
							promtdeleteslot = i;
							promtdelete = true;
						}
						
					}


					GUI.EndScrollView();
					}
					GUI.EndGroup();

					break;
				}
			case MenuObjType.Gnojek:
				{
						// Unlike the other panels, this one sits right of and above menuPos,
						// covering bottom-up y from menuPos.y + 80 to menuPos.y + 280.
						currentRect = new Rect(menuPos.x + 100 * ratio1, menuPos.y + 80 * ratio1, 450 * ratio1, 200 * ratio1);
					GUI.BeginGroup(new Rect(menuPos.x + 100 * ratio1, Screen.height - menuPos.y - 280 * ratio1, 450 * ratio1, 200 * ratio1));

					GUI.Box(new Rect(0, 0, 450 * ratio1, 200 * ratio1), EXITPROMT);

					if (GUI.Button(new Rect(20, 60, 200 * ratio1, 80 * ratio1), YES))
					{
						// Application.Quit has no effect when running inside the editor.
						Application.Quit();
					}

					if (GUI.Button(new Rect(210 * ratio1, 60, 200 * ratio1, 80 * ratio1), NO))
					{
						currentMenu = MenuObjType.None;
					}

					GUI.EndGroup();
					break;
				}
			case MenuObjType.Tabliczka:
				{
						// The panel is 900 units tall, with its top 350 units above menuPos.
						// currentRect mirrors it as bottom-up y from menuPos.y - 550 to menuPos.y
						// + 350.
						currentRect = new Rect(menuPos.x + 200 * ratio1 / 2, menuPos.y + 700 * ratio1 / 2 - 900 * ratio1, 700 * ratio1, 900 * ratio1);
					GUI.BeginGroup(new Rect(menuPos.x + 200 * ratio1 / 2, Screen.height - menuPos.y - 700 * ratio1 / 2, 700 * ratio1, 900 * ratio1));

					GUI.Box(new Rect(0, 0, 700 * ratio1, 800 * ratio1), INFO);
                        GUI.Label(new Rect(15, 30, 600 * ratio1, 140 * ratio1), "Example Publisher Sp zo.o.");
                        GUI.Label(new Rect(15, 30 + 30 * ratio1, 600 * ratio1, 140 * ratio1), "Przykładowo 00-000");
                        GUI.Label(new Rect(15, 30 + 60 * ratio1, 600 * ratio1, 140 * ratio1), "ul. Przykładowa 1");

                        // A plain GUIStyle with blue text makes the labels look like links.
                        GUIStyle link = new GUIStyle();
                        link.normal.textColor = Color.blue;
                        link.fontSize = (int)(30 * ratio1);

                        Rect txtPos = new Rect(15, 30 + 120 * ratio1, 600 * ratio1, 30 * ratio1);
                        // GUI.Label reports no clicks, so each link tests the MouseUp event
                        // against its own rect. Event.current.mousePosition is already relative to
                        // the group, matching txtPos.
                        if (Event.current.type == EventType.MouseUp && txtPos.Contains(Event.current.mousePosition))
                        {
                            Application.OpenURL("http://shop.example");
                        }
                        GUI.Label(txtPos, "http://shop.example", link);


                        txtPos = new Rect(15, 30 + 150 * ratio1, 600 * ratio1, 30 * ratio1);
                        if (Event.current.type == EventType.MouseUp && txtPos.Contains(Event.current.mousePosition))
                        {
                            Application.OpenURL("http://partner-one.example");
                        }
                        GUI.Label(txtPos, "http://partner-one.example", link);

                        txtPos = new Rect(15, 30 + 180 * ratio1, 600 * ratio1, 30 * ratio1);
                        if (Event.current.type == EventType.MouseUp && txtPos.Contains(Event.current.mousePosition))
                        {
                            Application.OpenURL("http://partner-two.example");
                        }
                        GUI.Label(txtPos, "http://partner-two.example", link);


                        txtPos = new Rect(15, 30 + 210 * ratio1, 600 * ratio1, 30 * ratio1);
                        if (Event.current.type == EventType.MouseUp && txtPos.Contains(Event.current.mousePosition))
                        {
                            Application.OpenURL("http://game.example");
                        }
                        GUI.Label(txtPos, "http://game.example", link);




                        GUI.Label(new Rect(15, 30 + 300 * ratio1, 700 * ratio1, 140 * ratio1), "Project Manager: Jan Przykładowy");
                        GUI.Label(new Rect(15, 30 + 330 * ratio1, 700 * ratio1, 140 * ratio1), "Model SuperŁosia: Piotr Wzorcowy (Studio Graficzne)");
                        GUI.Label(new Rect(15, 30 + 360 * ratio1, 700 * ratio1, 140 * ratio1), "Wykonanie: GALRADEX");

                        
                        // The logo is drawn with the link style, which has no background texture.
                        if (GUI.Button(new Rect(15, 30 + 450 * ratio1, 600 * ratio1, 140 * ratio1), LogoIxvolix, link))
					{
						Application.OpenURL("http://studio.example");
					}


					GUI.EndGroup();
					break;
				}
			default:
				{

					// Language buttons use a 1024-wide layout scaled by Screen.width / 1024, while
					// their size follows ratio1.
					if(GUI.Button(new Rect(680f*(Screen.width/1024f),250f*(Screen.width/1024f),200 * ratio1,50 * ratio1),English,myStyle))
					{
							Debug.Log("en");
							// After switching, every cached string is fetched again. Any string
							// left out here would stay in the previous language.
							TextManager.setLang(1);
						    TextManager.changeLang();

							LANG = TextManager.GetText ("LANG");
							SETTINGS = TextManager.GetText ("SETTINGS");
							MUSIC = TextManager.GetText ("MUSIC");
							SOUND = TextManager.GetText ("SOUND");
							NEWGAME = TextManager.GetText ("NEWGAME");
							PLAYERNAME = TextManager.GetText ("PLAYERNAME");
							LOADGAME = TextManager.GetText ("LOADGAME");
							LOAD = TextManager.GetText ("LOAD");
							EXITPROMT = TextManager.GetText ("EXITPROMT");
							EXIT = TextManager.GetText ("EXIT");
							YES = TextManager.GetText ("YES");
							NO = TextManager.GetText ("NO");
							INFO = TextManager.GetText ("ABOUT");
							QUALITY = TextManager.GetText ("QUALITY");
							DELETEPROMT = TextManager.GetText ("DELETEPROMT");
						}
						if(GUI.Button(new Rect(600f*(Screen.width/1024f),250f*(Screen.width/1024f),200 * ratio1,50 * ratio1),Polski,myStyle))
						{

							Debug.Log("pl");
							// Same refresh as above, for language index 0.
							TextManager.setLang(0);
							TextManager.changeLang();

							LANG = TextManager.GetText ("LANG");
							SETTINGS = TextManager.GetText ("SETTINGS");
							MUSIC = TextManager.GetText ("MUSIC");
							SOUND = TextManager.GetText ("SOUND");
							NEWGAME = TextManager.GetText ("NEWGAME");
							PLAYERNAME = TextManager.GetText ("PLAYERNAME");
							LOADGAME = TextManager.GetText ("LOADGAME");
							LOAD = TextManager.GetText ("LOAD");
							EXITPROMT = TextManager.GetText ("EXITPROMT");
							EXIT = TextManager.GetText ("EXIT");
							YES = TextManager.GetText ("YES");
							NO = TextManager.GetText ("NO");
							INFO = TextManager.GetText ("ABOUT");
							QUALITY = TextManager.GetText ("QUALITY");
							DELETEPROMT = TextManager.GetText ("DELETEPROMT");
						}

						// Shows the stored jezyk string exactly as kept in PlayerPrefs.
						GUI.Box (new Rect (650f*(Screen.width/1024f) - (100f*(Screen.width/1024f)) / 2, 290f*(Screen.width/1024f), 200 * ratio1, 50 * ratio1), PlayerPrefs.GetString ("jezyk"));
                    // Same condition as in Awake. A label is placed under ptak's screen point, and
                    // a 400-unit-tall button is centred on that point.
                    if(PlayerPrefs.GetInt("Bonus", 0) == 1 && Application.levelCount > 5)
                    {
                        Vector3 v3 = Camera.main.WorldToScreenPoint(ptak.transform.position);

                        GUI.Box(new Rect(v3.x - 200 * ratio1 / 2, Screen.height - v3.y + 10, 200 * ratio1, 50 * ratio1), "Bonus");

                        if (GUI.Button(new Rect(v3.x - 200 * ratio1 / 2, Screen.height - v3.y - 400 * ratio1 / 2, 200 * ratio1, 400 * ratio1), " ", style.customStyles[0]))
                        {
                            Application.LoadLevel("Bonus_menu");
                        }
                    }

                    foreach (MenuObj mn in menuObjects)
                    {
                        string s = string.Empty;

                        // WorldToScreenPoint measures y from the bottom, so Screen.height - v3.y
                        // converts it to GUI space. The label is centred on the object and starts
                        // 10 px below it.
                        Vector3 v3 = Camera.main.WorldToScreenPoint(mn.transform.position);

						Rect r = new Rect(v3.x - 200 * ratio1 / 2, Screen.height - v3.y + 10, 200 * ratio1, 50 * ratio1);

                        // A type not listed here leaves s empty and draws an empty box.
                        switch (mn.typ)
                        {
                            case MenuObjType.Buty:
                                {
                                    s = NEWGAME;
                                    break;
                                }
                            case MenuObjType.Drzwi:
                                {
                                    s = LOADGAME;
									r.x += 50*ratio1;
                                    break;
                                }
                            case MenuObjType.Gnojek:
                                {
                                    s = EXIT;
                                    break;
                                }
                            case MenuObjType.Klucz:
                                {
                                    s = SETTINGS;
                                    break;
                                }
                            case MenuObjType.Tabliczka:
                                {

									r.y -= 50*ratio1;
									s = INFO;
                                    break;
                                }

                        }

						GUI.Box(r, s);
                    }


					break;
				}
		}
	}
}
