using UnityEngine;

public class BelkiAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Plays the default clip at a fifth of its authored speed.
		animation[animation.clip.name].speed = 0.2f;
		

	}
	

	void Update () {
	
	}
}
