using UnityEngine;

public class fasterAnimation : MonoBehaviour {

	public float speed = 1.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame, so speed changes take effect during play.
		animation[animation.clip.name].speed = speed;
	}
}
