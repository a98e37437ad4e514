/*
 * Holds a per-level list of hash/value variables behind static methods that reach the most
 * recently awoken subclass. Each SetVariable call that passes the empty check stores the value and
 * then hands it to the subclass's MakeThings. Because LoadState goes through SetVariable, loading
 * a save replays each variable's effect.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LevelLogic : MonoBehaviour 
{
	public List<LogicVariable> logic;
	
	private static LevelLogic instance;
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Update()
	{		
	}
	
	public static void SetVariable(LogicVariable v)
	{
		if (v.name == string.Empty && v.Hash == 0) return;
	
		LogicVariable variable = GetVariable(v.Hash);
		if (variable == null)
		{
			instance.logic.Add(v);
		}
		else variable.value = v.value;
		
		
		instance.MakeThings(v.Hash, v.value);
	}
	
	protected abstract void MakeThings(int Hash, int value);
	
	private static LogicVariable GetVariable(int n)
	{
		foreach (LogicVariable var in instance.logic)
		{
			if (var.Hash == n) return var;
		}
		return null;
	}
	
	public static bool CheckVariable (int n, int v)
	{
		LogicVariable variable = GetVariable(n);
		// A variable never set counts as 0, so CheckVariable(n, 0) is true for an unknown n.
		if (variable == null) return v == 0;
		return variable.value == v;
	}
	
	public static int[] GetSaveData()
	{
		if (instance == null) return new int[2];
		int[] data = new int[instance.logic.Count*2];
		int i=0;
		foreach (LogicVariable var in instance.logic)
		{
			data[i++] = var.Hash;
			data[i++] = var.value;
		}
		return data;
		
	}
	
	public static void LoadState(int[] data)
	{
		// Expects the pair layout from GetSaveData, with hashes at even indices and values at odd
		// ones.
		for (int i=0; i<data.Length; i+=2)
		{
			SetVariable(new LogicVariable(){Hash = data[i],
			value = data[i+1]});
		}
	}
}
