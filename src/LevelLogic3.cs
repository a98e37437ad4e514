/*
 * Frees the Klatka whose variable name, Klatka0 to Klatka13, matches the hash, whatever the value,
 * and counts each free in free. The thirteenth free calls ForceInit on the CutScene under the
 * CutScene#end object.
 */
using UnityEngine;

public class LevelLogic3 : LevelLogic {

	public int free;
	protected override void MakeThings(int hash, int value)
	{
		if ("Klatka0".GetHashCode() == hash)
			this.Klatka(0);
		else
		if ("Klatka1".GetHashCode() == hash)
			this.Klatka(1);
		else
		if ("Klatka2".GetHashCode() == hash)
			this.Klatka(2);
		else
		if ("Klatka3".GetHashCode() == hash)
			this.Klatka(3);
		else
		if ("Klatka4".GetHashCode() == hash)
			this.Klatka(4);
		else		
		if ("Klatka5".GetHashCode() == hash)
			this.Klatka(5);
		else
		if ("Klatka6".GetHashCode() == hash)
			this.Klatka(6);
		else
		if ("Klatka7".GetHashCode() == hash)
			this.Klatka(7);
		else
		if ("Klatka8".GetHashCode() == hash)
			this.Klatka(8);
		else
		if ("Klatka9".GetHashCode() == hash)
			this.Klatka(9);
		else
		if ("Klatka10".GetHashCode() == hash)
			this.Klatka(10);
		else
		if ("Klatka11".GetHashCode() == hash)
			this.Klatka(11);
		else
		if ("Klatka12".GetHashCode() == hash)
			this.Klatka(12);
		else
		if ("Klatka13".GetHashCode() == hash)
			this.Klatka(13);
	}
	
	public void Klatka(int v)
	{
			GameLogic.instance.klatki[v].SetFree ();
			// free only grows, and reloading a save replays each stored Klatka variable through
			// this method, so the count is rebuilt from the saved list.
			if (++free == 13)
				this.LastCage ();
	}
	
	public void LastCage()
	{
		GameObject.Find("CutScene#end").transform.Find("CutScene").GetComponent<CutScene>().ForceInit();
	}
}
