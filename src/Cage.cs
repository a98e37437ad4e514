/*
 * When an object tagged Player enters, passes this cage and its expected count to UI.checkCage.
 */
using UnityEngine;

public class Cage : MonoBehaviour {

	public int alreadyCollectedCagesShouldBe;

	void Start () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player")
		{
			UI.instance.checkCage(alreadyCollectedCagesShouldBe, gameObject);
		}
	}
}
