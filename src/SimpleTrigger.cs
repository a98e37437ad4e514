/*
 * Trigger whose effect is chosen by triggerType; only Death acts, asking GameLogic to respawn the
 * player when a Player-tagged collider enters.
 */
using UnityEngine;

public class SimpleTrigger : MonoBehaviour {

	public TriggerType triggerType;

	void OnTriggerEnter (Collider other)
	{	
		switch (triggerType) {
		case TriggerType.Death:
			KillMe(other);
			break;
		default:
			break;
		}
	}

    void KillMe ( Collider other)
    {
        if (other.tag == "Player")
        {
            GameLogic.instance.ReSpawnPlayer();
        }
    }
}
