using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]

public class TrailerAnim : MonoBehaviour {
	
	//declare AnimationClips
	public AnimationClip idle;
	public AnimationClip action;
	public ParticleSystem Gunshot;
	public GameObject GunSmoke;
	public Transform FirePosition;
	
	//declare wait time before the action animation
	public float idletime = 3;


	void Start () {
	
		//add animations to animation component
		animation.AddClip(idle,"idle");
		if(action)
			animation.AddClip(action,"action");
		
		//call animation methods
		
		StartCoroutine(Play());
		
	}
	
	
	IEnumerator Play () {		//playing animations
		
		while(true)
		{
			//idle
			animation.CrossFadeQueued("idle", 0.3f, QueueMode.CompleteOthers);
			yield return new WaitForSeconds(idletime);
			
			//action
			animation.CrossFade("action");
			StartCoroutine(ParticleMysliwego());//start particle
			
		}
	}
	
	IEnumerator ParticleMysliwego()
	{
		// Delay lines the muzzle flash up with the shot in the action clip.
		yield return new WaitForSeconds(0.7f);
		
		if(Gunshot)
		{
			Gunshot.enableEmission = true;
			Gunshot.Emit(100);
		}	
		
		if(GunSmoke)
		{
			Instantiate(GunSmoke, FirePosition.position, FirePosition.rotation);
		}
	}
}
