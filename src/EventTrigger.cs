/*
 * Fires once, when a Player-tagged collider enters the trigger. After delay seconds, spadaj starts
 * the Pop coroutine and calls AudioManager.PlayKlody. When DestroyAfter is not 0, spadaj also
 * schedules this object's destruction, and Pop passes the same time on to each object's
 * InteractionObj. Pop walks SpadajaceBale, either cloning each object 10 units higher or using it
 * in place. It enables the collider and renderer and hands the rigidbody to gravity, waiting
 * interval seconds between objects.
 */
using UnityEngine;
using System.Collections;

class EventTrigger : MonoBehaviour {
	
    public int delay;
    public float interval;
	
    public int DestroyAfter;
	
    public GameObject[] SpadajaceBale;
	
    public bool instantiate;
    GameObject clone;
    /// <summary>
    /// Set on the first Player entry, so later entries do not schedule spadaj again.
    /// </summary>
    bool used = false;
	
    void spadaj ()
    {
        StartCoroutine (Pop());

        if (DestroyAfter != 0)
        {
            // Destroying the GameObject also stops Pop, so objects not yet reached by then are
            // never released.
            Destroy (gameObject, DestroyAfter);
        }

        AudioManager.PlayKlody();
			
    }
	
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !used) {
            used = true;
            Invoke("spadaj", delay);
        }
    }
	
	
    IEnumerator Pop()
    {
        foreach (GameObject obj in SpadajaceBale) {
            if (instantiate) {
                clone = (GameObject)Instantiate (obj, new Vector3(obj.transform.position.x, obj.transform.position.y + 10 , obj.transform.position.z), obj.transform.rotation);
				
                if (DestroyAfter != 0) {
                    clone.GetComponent<InteractionObj>().DestroyFromOutside(DestroyAfter);
                }

                if (clone.collider)
                    clone.collider.enabled = true;
            	
                clone.renderer.enabled = true;
                clone.rigidbody.isKinematic = false;
                clone.rigidbody.useGravity = true;
            } else {
                if (obj.collider)
                    obj.collider.enabled = true;

                obj.renderer.enabled = true;
                obj.rigidbody.isKinematic = false;
                obj.rigidbody.useGravity = true;

                if (DestroyAfter != 0 && obj != null && obj.GetComponent<InteractionObj>())
                {
                    obj.GetComponent<InteractionObj>().DestroyFromOutside(DestroyAfter);

                }
            }
			
            yield return new WaitForSeconds(interval);
        }
    }
}
