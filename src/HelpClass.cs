using UnityEngine;

public static class HelpClass
{
	// Turns t towards point around the vertical axis only.
	public static void LookAt2d(Transform t, Vector3 point)
	{
		point.y = t.position.y;
		t.LookAt(point);
	}

	// -1 when toTarget lies left of forward (seen from up), 1 right, 0 straight ahead or behind.
	public static float VectorDirection(Vector3 forward, Vector3 toTarget, Vector3 up)
	{
		float d = Vector3.Dot(Vector3.Cross(forward, toTarget), up);
		if (d > 0) return 1f;
		if (d < 0) return -1f;
		return 0f;
	}
}
