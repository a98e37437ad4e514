/*
 * Shows a full-screen image while a level loads and survives the load. On the menu level it resets
 * the time scale and removes itself; on other levels it fades the main camera in from black.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loading_Screen : MonoBehaviour {

	public static Loading_Screen instance=new Loading_Screen();
	public Texture2D Scena_Domek;
	
	bool loading=false;
	
	void Start () {
		DontDestroyOnLoad(this);
		instance=this;
		
		if(Application.loadedLevel==0)
			Time.timeScale=1;
	}
	
	void OnLevelWasLoaded(int level){
		if(loading)
		{
			if(level==0) 
			{
				loading = false;
				Time.timeScale = 1f;
				Destroy(gameObject);
			}
			else StartCoroutine(Startplaying());
		}
	}
	
	IEnumerator Startplaying()
	{
		// After 0.1 s the image is dropped and CameraFade goes from opaque black to clear over 5
		// s, with alpha falling by 0.2 per second.
		yield return new WaitForSeconds(0.1f);
		loading=false;
		if(Camera.main.GetComponent<CameraFade>()){
			Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0,0,0,1));
			Camera.main.GetComponent<CameraFade>().StartFade(new Color(0,0,0,0), 5);
		}
	}
	
	void OnGUI()
	{
		if(loading)
		{
			GUI.depth=-10;
			GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), Scena_Domek, ScaleMode.StretchToFill);
		}
	}
	
	
	public void LoadLevel(string s)
	{
		// Clears FX areas and music before loading, and loading makes OnGUI draw Scena_Domek until
		// OnLevelWasLoaded ends it.
		loading=true;
		FXArea.Clean();
		Music.Clean();
		Application.LoadLevel(s);
	}
	
	public void LoadLevel(int s)
	{
		loading=true;
		FXArea.Clean();
		Music.Clean();
		Application.LoadLevel(s);
	}
	
	public void LoadMenu()
	{
		loading=true;
		FXArea.Clean();
		Music.Clean();
		Application.LoadLevel(0);
	}
	
}
