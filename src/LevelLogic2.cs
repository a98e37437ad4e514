/*
 * Tracks picked nuts through the orzechy variable and swaps the bag model parented to the player's
 * bone as the count grows. On reaching nutsToPick it sets koniec, which shows a fly text and
 * enables the bird.
 */
using UnityEngine;

public class LevelLogic2 : LevelLogic 
{
	private int pickedNuts;
	public int PickedNuts
	{	
		get {return pickedNuts;}
		// Routing through SetVariable stores the count for saving and makes MakeThings run Orzechy
		// with the new value.
		set{
			LogicVariable var = new LogicVariable();
			var.name = "orzechy";
			pickedNuts = value;
			var.value = pickedNuts;
			SetVariable(var);
		}
	}
	public int nutsToPick = 10;
	public string flyTextKey = "CUT_2_3";

	public GameObject[] bags;
	
	public GameObject bird;
	
	public GameObject currentBag;
	
	
	int nextBag = 1;
	protected override void MakeThings(int hash, int value)
	{
		if ("worek".GetHashCode() == hash)
			WorekNaRamie(value);
		if ("orzechy".GetHashCode() == hash)
			Orzechy(pickedNuts = value);
		if ("koniec".GetHashCode() == hash)
			Koniec(value);
	}
	
	public void Orzechy(int v)
	{
		// With nutsToPick at 10 the thresholds are 3.33 and 6.67, so counts 4 to 6 show bag 2,
		// counts of 3 or fewer and 7 to 9 change nothing, and 10 or more show bag 3.
		if(v < ((nutsToPick*2)/3.0f) && v > ((nutsToPick*1)/3.0f))
			WorekNaRamie(2);
		else if (v >= nutsToPick)
		{
			WorekNaRamie(3);
			SetVariable(new LogicVariable(){name = "koniec", value = 100});
		}
			
		
	}
	
	public void Koniec(int v)
	{
		if (v != 0)
		{
			UI.FlyText(flyTextKey);
			if (bird != null) bird.active = true;
		}
	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.O) && nextBag < 4)
		{
			WorekNaRamie(nextBag++);
		}
	}
	
	
	public void WorekNaRamie(int v)
	{
		GameObject los;

		if (currentBag != null) Destroy(currentBag);
		
		los = GameLogic.player;
		Transform t = los.transform.Find ("model/Root/Hips/Spine/Spine1/Spine2/PelerynaBase");
		// v is 1-based into bags, so only 1 to bags.Length are valid.
		currentBag = Instantiate(bags[v-1], t.position, Quaternion.identity) as GameObject;
		currentBag.transform.rotation = los.transform.rotation;
		currentBag.transform.parent = t;
		currentBag.transform.localPosition = new Vector3(-1.163429f, -0.1511715f, 0.2403641f);
		currentBag.transform.localRotation = Quaternion.Euler(new Vector3(-13.41693f, -270f, -270f));
		
	}

}
