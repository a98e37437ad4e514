using UnityEngine;

// Keeps the main camera behind and above the player; the pause menu clears active.
public class ThirdPCamera : MonoBehaviour
{
	public static bool active = true;
	public float distance = 6;
	public float height = 3;

	void LateUpdate()
	{
		if (!active || Camera.main == null)
			return;
		Transform cam = Camera.main.transform;
		cam.position = transform.position - transform.forward * distance + Vector3.up * height;
		cam.LookAt(transform.position + Vector3.up * 1.5f);
	}
}
