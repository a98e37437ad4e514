/*
 * Entering this trigger activates checkpoint and deactivates checkpoint1.
 */
using UnityEngine;

public class checkpoint_off : MonoBehaviour {

	public GameObject checkpoint;
	public GameObject checkpoint1;
	// Use this for initialization
	void Start () {
	
	}
	void OnTriggerEnter () {
		checkpoint.SetActive(true);
		checkpoint1.SetActive(false);
	}
}
