using UnityEngine;
class SoundsLos:  MonoBehaviour
{
	
	public AudioSource audioSource;
	public AudioClip[] kroki;
	public AudioClip[] swim;
	public AudioClip[] hit;
	public AudioClip[] punchHit;
	public AudioClip[] latanie;

	private AudioSource audioSource2;


	
	void Awake()
	{
		
		// Replaces any value assigned in the Inspector with this GameObject's AudioSource.
		audioSource = GetComponent<AudioSource> ();
		
	}


	public void PlayStep(){
		
		// The integer overload of Random.Range excludes its maximum, so three clips give index 0,
		// 1 or 2. An empty array plays nothing.
		if (kroki.Length > 0) {
			audio.PlayOneShot (kroki [Random.Range (0, kroki.Length)]);
		}
		
	}
	public void PlayHit(){
		if (hit.Length > 0) {
			audio.PlayOneShot (hit [Random.Range (0, hit.Length)]);
		}
		
	}
	public void PlaySwim(){
		if (swim.Length > 0) {
			audio.PlayOneShot (swim [Random.Range (0, swim.Length)]);
		}
		
	}
	public void PlayPunchHit(){
		if (punchHit.Length > 0) {
			audio.PlayOneShot (punchHit [Random.Range (0, punchHit.Length)]);
		}
		
	}
	
	public void PlayLatanie(){
		if(latanie.Length > 0){
			
			
			
			// Only the first clip is used, and calling Play on each call starts it again from the
			// beginning.
			audioSource.clip = latanie[0];
			
			
			audioSource.Play();
			
		}
		
	}
	
	
	
	
	public void StopLatanie(){
		if (latanie.Length > 0) {
			
			// Stops whatever clip audioSource is playing. Does nothing when latanie is empty.
			audioSource.Stop();
		}
		
		
	}
	
	
}
