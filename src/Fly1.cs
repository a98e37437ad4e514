/*
 * Makes an object trail a reference transform with lag and Perlin jitter. Every one or two seconds
 * the reference gets a new random local offset and orientation. Start detaches the object from its
 * parent so it moves in world space. A coroutine toggles the fly text in the UI at random
 * intervals until MuchaStopText stops it.
 */
using UnityEngine;
using System.Collections;

class Fly1 : MonoBehaviour {
	
	// ********** Inspector Vars ** ********** //
	
	public Transform pivot;
	public Transform flyReferencePosition;
	
	// ********** Private Vars ** ********** //
	
	float hight;
	Vector3 target;
	float timer = 0;
	int sec;
	
	void Start () {
		pivot = transform.parent;
		transform.parent = null;
		target = ResetTarget();
		sec = ResetSec();
		StartCoroutine(TalkSomethingSometimes());
	}
	
	void Update () {
		
		timer += Time.deltaTime;
		// ResetSec also zeroes timer. Random.Range(1, 3) with integers returns 1 or 2 seconds.
		if (timer > sec) {
			if (Application.loadedLevelName != "Level5") {
				// Components range from 0.8 to 1.8, and x and z are each negated half the time, so
				// the local y is always positive.
				flyReferencePosition.localPosition = ResetTarget();
			}
			sec = ResetSec();
			// The target point lies beyond the reference, on the line from this object, e.g.
			// object at 0 and reference at 1 give 2.
			HelpClass.LookAt2d(flyReferencePosition, flyReferencePosition.position * 2 - transform.position);
			flyReferencePosition.RotateAround(flyReferencePosition.right, Mathf.PI / 6);
		}
		
		
		var noise = new Vector3(Mathf.PerlinNoise(3000, Time.time * 0.5f) - 0.5f, Mathf.PerlinNoise(1000, Time.time * 0.5f) - 0.5f, Mathf.PerlinNoise(2000, Time.time * 0.5f) - 0.5f);
		// Level5 follows closely, 20% of the gap per frame with tiny jitter. Elsewhere it closes
		// 5% per frame with jitter up to about 0.1 units per axis.
		if (Application.loadedLevelName == "Level5") {
			transform.position = Vector3.Lerp(transform.position, flyReferencePosition.position, 0.2f);
			transform.position+= noise*0.01f;
		} else {
			transform.position = Vector3.Lerp(transform.position, flyReferencePosition.position, 0.05f);
			transform.position+= noise*0.2f;
		}
		transform.rotation = Quaternion.Lerp(transform.rotation, flyReferencePosition.rotation, 0.1f);
	}
	
	Vector3 ResetTarget() {
		var target = new Vector3(Random.Range(0.8f, 1.8f), Random.Range(0.8f, 1.8f), Random.Range(0.8f, 1.8f));
		if (Random.value < 0.5f) {
			target.x *= -1;
		}
		if (Random.value < 0.5f) {
			target.z *= -1;
		}
		return target;
	}
	
	int ResetSec() {
		timer = 0;
		return Random.Range(1, 3);		
	}

	IEnumerator TalkSomethingSometimes() {
		while(true) {
			// Integer ranges exclude the upper bound: the text waits 30 to 99 seconds, then shows
			// for 5 to 9.
			yield return new WaitForSeconds(Random.Range(30, 100));
			UI.FlyText(true);
			yield return new WaitForSeconds(Random.Range(5, 10));
			UI.FlyText(false);
		}
		
	}
	
	/// <summary>
	/// Stops the loop by stopping every coroutine on the first Fly1 found.
	/// </summary>
	static void MuchaStopText() {
		var f = FindObjectOfType(typeof(Fly1)) as Fly1;
		f.StopAllCoroutines();
	}
}
