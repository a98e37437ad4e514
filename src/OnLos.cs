/*
 * When the collider named SuperLosUcieka enters, plays its animation and kon's, and shows
 * particleSystem.
 */
using UnityEngine;

public class OnLos : MonoBehaviour {

	public GameObject kon;
	public GameObject particleSystem;
	void OnTriggerEnter (Collider other) {
		if(other.name == "SuperLosUcieka")
		{
			other.gameObject.animation.Play();
			kon.animation.Play();
			particleSystem.SetActive(true);
		}
	}
}
