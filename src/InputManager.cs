using UnityEngine;

// Reads input once a frame; scripts may overwrite the flags (e.g. to consume a jump).
public class InputManager : MonoBehaviour
{
	public static float HorizontalSteer;
	public static float VerticalSteer;
	public static float HorizontalMouse;
	public static bool bjump;
	public static bool bfly;
	public static bool bpunch;
	public static bool bsprint;
	public static bool left;
	public static bool right;

	void Update()
	{
		HorizontalSteer = Input.GetAxis("Horizontal");
		VerticalSteer = Input.GetAxis("Vertical");
		HorizontalMouse = Input.GetAxis("Mouse X");
		// Down flags are true only in the frame the key goes down; bsprint instead stays true
		// while Shift is held.
		bjump = Input.GetKeyDown(KeyCode.Space);
		bfly = Input.GetKeyDown(KeyCode.F);
		bpunch = Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftControl);
		bsprint = Input.GetKey(KeyCode.LeftShift);
		left = Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow);
		right = Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow);
	}
}
