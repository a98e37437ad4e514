using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine with its own prefs file.
public abstract class GameTest : IDisposable
{
	readonly string prefs = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	protected GameTest() { Engine.Reset(prefs); }
	public virtual void Dispose() { Engine.Reset(); File.Delete(prefs); }

	protected static string SaveFile(int slot)
	{
		return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Galradex/SuperLos/SaveData" + slot + ".agt";
	}
}
