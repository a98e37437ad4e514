using UnityEngine;

public class InteractionObj : MonoBehaviour
{
	public enum ObjType
	{
		Star,
		Wnyki,
		ObstacleBig,
		EatSmall,
		EatMedium,
		EatBig,
		Beehive,
		Glazy,
		None,
		heavenStone,
		UciekanieObj
	}

	public ObjType type;

	// Snaps the trap shut.
	public void animatinWnyki()
	{
		if (animation)
			animation.Play();
	}

	public void DestroyFromOutside(int s)
	{
		// Destroys the object after s seconds; 0 destroys it at the end of the frame.
		Destroy(gameObject, s);
	}
}
