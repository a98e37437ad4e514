using UnityEngine;

class RandomSoundPlayer : MonoBehaviour
{
	public AudioClip[] clips;

	// Use this for initialization
	void Start ()
	{
		// clips must not be empty. The int overload of Random.Range excludes its maximum, so every
		// index stays in range.
		audio.PlayOneShot(clips[Random.Range(0, clips.Length)]);
	}
}
