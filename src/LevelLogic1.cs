/*
 * Reacts to the DzieciakNaRamie and DzieciakZRamienia variables only when they are set to 1. The
 * first attaches the dzieciak object to a bone of los with its own clip. The second returns it to
 * a stored ground pose, removing that clip and restarting its idle player.
 */
using UnityEngine;

public class LevelLogic1 : LevelLogic 
{
	public GameObject dzieciak;
	public GameObject los;
	
	public AnimationClip dzieciaknaramieniu;
	
	
	public Transform pozycjaDzieciakaPoZejsciu; // pozycja dzieciaka w momencie schodzenia
	
	public GameObject kamienprzed, kamienpo; 
	
	protected override void MakeThings(int hash, int value)
	{
		if ("DzieciakZRamienia".GetHashCode() == hash)
			DzieciakZRamienia(value);
		if ("DzieciakNaRamie".GetHashCode() == hash)
			DzieciakNaRamie(value);
	}
	
	public void DzieciakZRamienia(int v)
	{
		if (v != 1) return;
		// wymagane do save czy load gdy dziecko ma zejść z ramienia i stać na ziemi
		dzieciak.transform.position = pozycjaDzieciakaPoZejsciu.position;
		dzieciak.transform.rotation = pozycjaDzieciakaPoZejsciu.rotation;
		dzieciak.transform.parent = null;
		
		dzieciak.animation.Stop();
		dzieciak.animation.RemoveClip("naramieniu");
		dzieciak.GetComponent<IdlePlayer>().PlayAgain();
	}
	
	public void DzieciakNaRamie(int v)
	{
		if (v != 1) return;
		Transform t = los.transform.Find ("model/Root/Hips/Spine/Spine1/Spine2/PelerynaBase");
		// Rotation is copied first so that the forward and right vectors used in the offset below
		// are those of los. The result sits 0.75 below the bone, 0.35 behind it and 0.1 to the
		// left.
		dzieciak.transform.rotation = los.transform.rotation;
		dzieciak.transform.position = t.position - Vector3.up * 0.75f - dzieciak.transform.forward * 0.35f - dzieciak.transform.right * 0.1f;
		dzieciak.transform.parent = t;
		dzieciak.GetComponent<IdlePlayer>().Stop();
		dzieciak.animation.AddClip (dzieciaknaramieniu,"naramieniu");	
		dzieciak.animation.Play ("naramieniu");
		
		kamienprzed.SetActiveRecursively(false);
		kamienpo.SetActiveRecursively(true);
	}
}
