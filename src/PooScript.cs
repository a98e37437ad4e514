/*
 * Estimates the player's speed from the frame-to-frame change in position. After 4 seconds
 * standing still it starts the particles; one second later it takes one health point, plays the
 * clip and restarts the countdown. Any movement resets the timer and hides the particles, and
 * nothing runs while a cut scene is on.
 */
using UnityEngine;

public class PooScript : MonoBehaviour 
{
		
	public Transform player;
	public Vector3 playerVel;
	Vector3 lastPos;
	Vector3 moved;
	
	public GameObject particles;
	
	public HealthEnergy health;
	
	public AudioClip kupka;
	
	float stoped = 4;
	
	bool once = true;
		
	
		void Start () 
		{
			lastPos = player.position;
		}
		
		void Update () 
		{
			if (!UI.instance.cutScene)
			{
				moved = player.position - lastPos;
        		lastPos = player.position;
        		
        		playerVel = moved/Time.deltaTime;
        		
        		if (playerVel == Vector3.zero)
				{
					stoped -= Time.deltaTime;
				
					if (stoped < 0 && once)
					{
						
						particles.SetActive(true);
						particles.particleSystem.Stop();
						particles.particleSystem.Clear();
						particles.particleSystem.Play();
						once = false;
					}
					if (stoped < -1 && !once)
					{
						
							once = true;
							health.ModiffyHealthKupka(-1);
							player.gameObject.GetComponent<AudioSource>().PlayOneShot(kupka);
							stoped = 4;
					}
				}
				else
				{
					stoped = 4;
					particles.SetActive(false);
				}
			}
		}
		
		
	
}
