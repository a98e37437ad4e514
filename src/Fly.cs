/*
 * Moves an object in a wobbling circle: each frame the parent pivot turns about its y axis and
 * bobs in height, while the object's x offset from it drifts, both driven by Perlin noise over
 * time.
 */
using UnityEngine;

class Fly : MonoBehaviour {
	
	// ********** Inspector Vars ** ********** //

	public float speedNoise  = 5;
	public float radius	 = 1;
	public float radiusDelta = 0.2f;
	public float height = 1;
	public float heightDelta = 0.2f;
	public float rotationSpeed = 20;

	// ********** Private Vars ** ********** //
	
	Transform pivot;
	float hight;
	float heightNoise;
	float radiusNoise;

	void Start () {
		pivot = transform.parent;
	}
	
	void Update () {

		var noise = Mathf.PerlinNoise(3000, Time.time * speedNoise);
		// Lerp maps the 0 to 1 noise onto -1 to 1, e.g. 0.75 becomes 0.5, so the height varies by
		// up to heightDelta and the radius by up to radiusDelta.
		heightNoise = Mathf.Lerp(-1, 1, noise);
		noise = Mathf.PerlinNoise(1000, Time.time * speedNoise);
		radiusNoise = Mathf.Lerp(-1, 1, noise);
		
		pivot.Rotate(0, -Time.deltaTime * rotationSpeed, 0);
		var poz = pivot.localPosition;
		poz.y = height + heightDelta * heightNoise;
		pivot.localPosition = poz;
		poz = transform.localPosition;
		poz.x =  radius + radiusDelta * radiusNoise;
		transform.localPosition = poz;
	}
}
