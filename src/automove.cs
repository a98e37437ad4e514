/*
 * Each physics step, while more than 2 units above the Player-tagged object, the rigidbody is
 * pulled toward it at 15 units/s².
 */
using UnityEngine;

public class automove : MonoBehaviour {
	public GameObject los; 
	void Start () {
		los = GameObject.FindGameObjectWithTag("Player");
	}
	void FixedUpdate () {
		if(los.transform.position.y+2 < gameObject.transform.position.y) rigidbody.AddForce((los.transform.position - gameObject.transform.position).normalized*15,ForceMode.Acceleration);
	}
}
