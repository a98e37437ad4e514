/*
 * Accepts the same two variable names as LevelLogic1, but both handlers return without doing
 * anything for any value.
 */
using UnityEngine;

public class LevelLogic5 : LevelLogic 
{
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
	}
	
	public void DzieciakNaRamie(int v)
	{
		if (v != 1) return;
	}
}
