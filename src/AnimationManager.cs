/*
 * Plays a scene until its Animation stops, or until Space or Escape is pressed, then loads
 * levelToLoad.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {

	public string levelToLoad;

	void Start () {

	}
	
	void Update () {
		if (animation.isPlaying){
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
			{
				Application.LoadLevel(levelToLoad);
			}
		}
		else{
			Application.LoadLevel(levelToLoad);
		}
	}
}
