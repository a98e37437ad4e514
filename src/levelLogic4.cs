/*
 * End hides los1 and activates los2 and the car.
 */
using UnityEngine;

public class levelLogic4 : MonoBehaviour {

	[SerializeField] private GameObject los1;
	[SerializeField] private GameObject los2;
	[SerializeField] private GameObject car;

	void Start () {
	
	}

	void End () {
		los1.SetActive(false);
		los2.SetActive(true);
		car.SetActive(true);
	}
}
