/*
 * Turns the bird object on once Fastener's checkpoint reaches 20, checking every frame.
 */
using UnityEngine;

public class enableBird : MonoBehaviour {
	[SerializeField] private GameObject bird;


	void Start () {
		
	}
	
	void Update () {
		if (Fastener.instance.getCheckpoint() == 20) {
						bird.SetActive (true);
				}
	}
}
