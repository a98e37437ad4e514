/*
 * Destroys its parent object after the renderer has gone 3 seconds in a row without being seen by
 * any camera, or after 20 seconds of total visible time. OnBecameInvisible starts the 3-second
 * countdown and OnBecameVisible stops it and resets it, while Update advances both counters.
 */
using UnityEngine;

public class autoDestroy : MonoBehaviour {

	private bool start = false;
	private float counter = 3;
	private float counter1 = 10;
	private float counter2 = 20;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(start){
			counter-=Time.deltaTime;
		}
		if(counter<0){
			Destroy(gameObject.transform.parent.gameObject);
		}
		if(!gameObject.renderer.isVisible){
			counter1-=Time.deltaTime;
		}
		if(gameObject.renderer.isVisible){
			counter2-=Time.deltaTime;
		}
		if(counter2<0){
			Destroy(gameObject.transform.parent.gameObject);
		}
	}
	void OnBecameInvisible () {
		Debug.Log("invisible");
		start=true;
	}
	void OnBecameVisible () {
		Debug.Log("visible");
		start=false;
		counter = 3;
	}
}
