/*
 * Draws the bonus-level HUD and a start screen for choosing one of two birds. Picking a bird
 * enables LosUcieka2 and starts the countdown. In the Bonus scene, reaching 100 points sets
 * PlayerPrefs "Bonus" and loads the next level. Otherwise the scene returns to MainMenu when the
 * timer hits zero. Energy refills slowly throughout.
 */
using UnityEngine;

public class guiBonusLevel : MonoBehaviour {

	public int points;
	public GUIStyle style;
	public Texture tlo;
	private float ratio;
	private float ratio1;
	public Texture2D ptak1;
	public Texture2D ptak2;
	public GameObject ptak1_object;
	public GameObject ptak2_object;
	public GameObject ptak_1;
	public GameObject ptak_2;
	/// <summary>
	/// A countdown in seconds that runs only after a bird is chosen and is shown with one decimal.
	/// </summary>
	public float time=500;
	public bool secondBonus=true;
	bool start=true;


	void Start () {
		// addEnergy runs once a second, starting one second after Start.
		InvokeRepeating("addEnergy",1,1);
		
	}

	void addEnergy()
	{
		// Adds 0.3 energy per tick while energy is below 10, so it can end slightly above 10; for
		// example, 9.9 becomes 10.2.
		if(gameObject.GetComponent<HealthEnergy>().energy<10)
		{
			gameObject.GetComponent<HealthEnergy>().ModifyEnergy(0.3f);
		}
	}
	
	void Update () {
		if(!start)
		{
			time-=Time.deltaTime;
		}
	}

	void OnGUI()
	{
		ratio=Screen.width/1920f;
		ratio1=Screen.height/1080f;
		// All Rect values are in 1920×1080 space. On a 960×540 screen both ratios are 0.5, so
		// x=1528 draws at 764.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0), Quaternion.identity, new Vector3(1*ratio, 1*ratio1, 1));

			GUI.DrawTexture(new Rect(-46.4f,-2.8f,500,110),tlo);
			style.fontSize=50;
			style.alignment=TextAnchor.MiddleLeft;

		// In the Bonus scene with secondBonus set, the goal is 100 points and no timer is shown.
		// Otherwise, points are only displayed and the timer decides the end.
		if(Application.loadedLevelName=="Bonus" && secondBonus)
		{
			GUI.Label(new Rect(11.2f,-24.4f,540,150),TextManager.GetText("POINTS")+" "+points+"/100",style);
			
			if(points>=100)
			{
				PlayerPrefs.SetInt("Bonus",1);
				Screen.showCursor=true;
				Screen.lockCursor=false;
				GameLogic.LoadNextLevel();
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(1528,-2.8f,500,110),tlo);
			GUI.Label(new Rect(11.2f,-24.4f,540,150),TextManager.GetText("POINTS")+" "+points,style);
			GUI.Label(new Rect(1585.6f,-24.4f,540,150),time.ToString("f1")+TextManager.GetText("SECONDS"),style);
			
			if(time<=0)
			{
			Screen.lockCursor=false;
			Screen.showCursor=true;
				Application.LoadLevel("MainMenu");
			}
		}

		// Until a bird is picked, the cursor is freed and the choice screen is drawn. Either
		// button activates its bird, enables LosUcieka2 and ends the choice.
		if(start)
		{
		Screen.showCursor=true;
		Screen.lockCursor=false;
		style.fontSize=70;
		style.alignment=TextAnchor.MiddleCenter;

		GUI.DrawTexture(new Rect(1002,336,300,300),tlo);
		if(GUI.Button(new Rect(952,286,400,400),ptak1,style)){
						ptak1_object.SetActive(true);
			GetComponent<LosUcieka2>().enabled=true;
			start=false;
				}
		GUI.DrawTexture(new Rect(618,336,300,300),tlo);
		if(GUI.Button(new Rect(668,386,200,200),ptak2,style)){
			ptak2_object.SetActive(true);
			GetComponent<LosUcieka2>().enabled=true;
			start=false;
		}
		GUI.DrawTexture(new Rect(360,745,1200,300),tlo);
		GUI.Label(new Rect(710,792.4f,500,100),TextManager.GetText("CHOOSE_BIRD"),style);
		style.fontSize=45;
			GUI.Label(new Rect(710,889.6f,500,100),TextManager.GetText("MANUAL"),style);
		style.fontSize=70;

		}
		else
		{
			Screen.showCursor=false;
		// ptak_1 and ptak_2 appear two seconds after a bird is chosen.
		Invoke("activateBirds",2);
		}
	}

	void activateBirds(){
		ptak_1.SetActive(true);
		ptak_2.SetActive(true);

	}
}
