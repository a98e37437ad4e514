/*
 * Each Klatka registers itself with GameLogic under its id and tracks whether the player is inside
 * its trigger. On the first hit it sets the level variable "Klatka" plus id to 1, which a
 * LevelLogic subclass can answer by calling SetFree to play its animation.
 */
using UnityEngine;

public class Klatka : MonoBehaviour {

	public int id;
	
	public bool losin=false;
	private bool hited = false;
	
	public static int activeCage=-1;
	int licznik;

	private void Start () 
	{
		animation["klatka"].speed = 0.3f;		
		GameLogic.instance.klatki.Add(id, this);
	}
	
	private void OnTriggerEnter(Collider other)
    {
    	if (other.tag == "Player")
		{
			activeCage = id;
    		losin = true;
		}
    }
	 
	private void OnTriggerExit(Collider other)
    {
    	if (other.tag == "Player")
		{
			// Clears activeCage only if it still points at this Klatka, so leaving one trigger
			// after entering an overlapping one keeps the newer id.
			activeCage = (activeCage==id)?-1:activeCage;
			losin = false;
		}
    }
	
	void Update()
	{
	}
	
	public void WasHitted ()
	{
		if (hited) return;
		hited = true;
		LevelLogic.SetVariable(new LogicVariable(){name = "Klatka"+id, value = 1});
	}
	
	public bool hitted()
	{
		return hited;
	}
	
	public void SetFree ()
	{
		animation.Play();
	}
	
  
	private void UkryjZwierze(int k)
	{
		string str=string.Empty;
		switch(k)
		{
			case 1:
				str = "wiewiorka_1";	
				break;
			case 2:
				str = "krolik_2";	
				break;
			case 3:
				str = "krolik_1";	
				break;
			case 4:
				str = "wiewiorka_2";	
				break;
			case 5:
				str = "wiewiorka_3";	
				break;
			case 6:
				str = "krolik_3";	
				break;
		}
		transform.Find(str).gameObject.active = false;
	}
}  
