/*
 * Any trigger entry shows the WROG text with the Mucha avatar and swaps the music clip. The object
 * then deactivates and stops responding.
 */
using UnityEngine;

public class onenterLos : MonoBehaviour {
	public AudioClip clip;
	public GameObject music;

	void OnTriggerEnter () {
		UI.instance.Showtext (TextManager.GetText ("WROG"), AvatarM.Mucha);
		music.audio.clip=clip;
		music.audio.Play();
		gameObject.SetActive(false);
	}
}
