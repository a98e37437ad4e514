/*
 * Awards bonus points when particles hit this object. Any object not named M_Excavator is
 * destroyed on its first hit for 2 points. M_Excavator falls only on its 11th hit and gives 5.
 * Points go to the player's guiBonusLevel, toward its 100-point goal.
 */
using UnityEngine;

public class onParticleHit : MonoBehaviour {

	int trafienia;
    void OnParticleCollision(GameObject other)
    {
		if(name!="M_Excavator")
		{
        Instantiate (PrefabsManager.instance.appleTakeParticle, transform.position + new Vector3(0,1.8f,0), Quaternion.identity); 
        GameLogic.player.GetComponent<guiBonusLevel>().points+=2;
        Destroy(gameObject);
		}
		else
		{
			Debug.Log (trafienia);
			trafienia++;
			if(trafienia>10)
			{
				
		        Instantiate (PrefabsManager.instance.appleTakeParticle, transform.position + new Vector3(0,1.8f,0), Quaternion.identity); 
		        GameLogic.player.GetComponent<guiBonusLevel>().points+=5;
		        Destroy(gameObject);
			}
		}
    }
}
