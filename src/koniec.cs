/*
 * When the object named UAutoGoniace enters the trigger, this freezes its rigidbody, shows
 * particles, plays audio and loads Level5 two seconds later.
 */
using UnityEngine;

public class koniec : MonoBehaviour {

	public GameObject particleSystem;

	void OnTriggerEnter(Collider other)
	{
		if(other.name=="UAutoGoniace")
		{
			other.gameObject.rigidbody.isKinematic=true;
			Crash ();
		}
	}

	void Crash()
	{
		particleSystem.SetActive(true);
		audio.Play();
		Invoke("LoadLevel",2f);
	}

	void LoadLevel()
	{
		Application.LoadLevel("Level5");
	}
}
