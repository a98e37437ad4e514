/*
 * Spins four wheel transforms about their local x axis each frame, scaled by deltaTime; the front
 * wheels turn twice as fast as the rear ones.
 */
using UnityEngine;

public class Rotatewheels : MonoBehaviour {

	public Transform wheelFL; 
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		wheelBL.RotateAroundLocal(Vector3.right, 5*Time.deltaTime);
		wheelBR.RotateAroundLocal(Vector3.right, 5*Time.deltaTime);
		wheelFL.RotateAroundLocal(Vector3.right, 10*Time.deltaTime);
		wheelFR.RotateAroundLocal(Vector3.right, 10*Time.deltaTime);
	
	}
}
