/*
 * Water volume that slows and hurts the player. On entry it sets swimming, spawns a splash emitter
 * and two hand emitters from the waterSplash prefab, lowers the player's base speeds by SlowValue
 * and starts a 2-second AddDamage loop. On exit it undoes the speed change, cancels the loop and
 * destroys the emitters after 3 seconds. Update keeps the splash under the moving player and the
 * hand emitters on the hands while drawning is set. WaterEffects is a static copy of waterEffects
 * shared by all volumes.
 */
using UnityEngine;

class WaterDmg : MonoBehaviour {
	
    ThirdPController controller;
    CharacterController ccontr;
    public bool waterEffects;
    GameObject particle;
    /// <summary>
    /// With runSpeed 6, realRunSpeed drops to 3 inside the water; ThirdPController copies it into
    /// runSpeed on its next restoreSpeed.
    /// </summary>
    int SlowValue = 3;
    Animator anim;
    public static bool WaterEffects;
    /// <summary>
    /// Guards against starting a second AddDamage chain while one is pending.
    /// </summary>
    bool working;
	
    public GameObject[] drawnParticle = new GameObject[2];
	
    void Start() {
        controller = GameLogic.player.GetComponent<ThirdPController> ();
        PrefabsManager.instance.waterSplash.particleEmitter.emit = false;
        ccontr = GameLogic.player.GetComponent<CharacterController>();
        anim = GameLogic.player.GetComponent<Animator>();

    }

    void Update()
    {
		
        // Splash emits only while the player moves faster than 1 unit/s, placed at the player's x
        // and z and this object's y.
        if (waterEffects && ccontr.velocity.magnitude > 1) {
            particle.particleEmitter.emit = true;
            particle.transform.position = new Vector3 (controller.transform.position.x, transform.position.y, controller.transform.position.z);
        }
        else if (particle) {
            particle.particleEmitter.emit = false;
        }
		
		
        if (waterEffects) {
            // Hand emitters follow ThirdPController.leftHand and rightHand only while drawning is
            // set, and are switched off otherwise.
            if (anim.drawning) {
                drawnParticle [0].transform.position = controller.leftHand.position;
                drawnParticle [1].transform.position = controller.rightHand.position;
            } else if (drawnParticle[0]) {
                drawnParticle [0].particleEmitter.emit = false;
                drawnParticle [1].particleEmitter.emit = false;
            }
        }
        // Once the player is dead, the hand emitters stop even if drawning is still set.
        if (anim.dead && anim.drawning &&
            drawnParticle[0] && drawnParticle[0].particleEmitter.emit) {
                drawnParticle [0].particleEmitter.emit = false;
                drawnParticle [1].particleEmitter.emit = false;
        }
			
    }
	
    void OnTriggerEnter(Collider col) {
        if (col.tag == "Player") {
            anim.swimming = true;
            particle = (GameObject)Instantiate (PrefabsManager.instance.waterSplash, transform.position, Quaternion.identity);
				
            drawnParticle [0] = (GameObject)Instantiate (PrefabsManager.instance.waterSplash, col.transform.position, Quaternion.identity);
            drawnParticle [1] = (GameObject)Instantiate (PrefabsManager.instance.waterSplash, col.transform.position, Quaternion.identity);
            waterEffects = true;
            WaterEffects = true;
            particle.particleEmitter.emit = true;
            // The speed cut is undone by the matching additions in OnTriggerExit.
            controller.realRunSpeed -= SlowValue;
            controller.realWalkSpeed -= SlowValue;
            if (!working)
            {
                working = true;
                Invoke ("AddDamage", 2);
            }
        }
    }

    void OnTriggerExit (Collider col)	
    {
        if (col.tag == "Player") {
            anim.swimming = false;
            anim.drawning = false;
            StopAllCoroutines();
            CancelInvoke("AddDamage");
            working = false;
            Destroy (particle, 3);
            Destroy (drawnParticle[0],3);
            Destroy (drawnParticle[1],3);
            waterEffects = false;
            WaterEffects = false;
            drawnParticle [0].particleEmitter.emit = false;
            drawnParticle [1].particleEmitter.emit = false;
            particle.particleEmitter.emit = false;
            controller.realRunSpeed = controller.realRunSpeed + SlowValue;
            controller.realWalkSpeed = controller.realWalkSpeed + SlowValue;
        }
    }

    /// <summary>
    /// Each call while the player's pivot is below this object's y and the player is not dead sets
    /// drawning, turns on the hand emitters, removes 1 health and schedules itself 2 s later. The
    /// first rise above that level ends the chain and clears working, so the next entry can start
    /// it again.
    /// </summary>
    void AddDamage()
    {
        if(GameLogic.player.transform.position.y < transform.position.y && !anim.dead)
        {
            drawnParticle [0].particleEmitter.emit = true;
            drawnParticle [1].particleEmitter.emit = true;
            anim.drawning = true;
            GameLogic.player.GetComponent<HealthEnergy>().ModiffyHealth(-1);
            Invoke ("AddDamage", 2);
        } else {
            working = false;
        }
    }

}
