// Stand-in for the Standard Assets TiltShift image effect: the component and its focal point,
// which the chase scripts set; no image is drawn here.
using UnityEngine;

public class TiltShift : MonoBehaviour
{
	public float focalPoint = 10;
}
