/*
 * Stretches the GUITexture's inset to cover the whole screen, centred on its position, then
 * deactivates the object after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class resize : MonoBehaviour {

	void Start () {

		Rect r =
	new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
		guiTexture.pixelInset = r;
		StartCoroutine(Wait());
	}

	IEnumerator Wait () {
		yield return new WaitForSeconds(1.5f);
		gameObject.SetActive(false);
	}

}
