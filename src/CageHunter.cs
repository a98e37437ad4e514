/*
 * Tracks cage Transforms in klatki. Each frame it lists the whole-unit distances to cages within
 * 150 units and drops cages whose Klatka reports hitted.
 */
using UnityEngine;
using System.Collections.Generic;

public class CageHunter : MonoBehaviour {

	public static CageHunter instance;
	[SerializeField] List<Transform> klatki = new List<Transform>();
	public LayerMask mask;
	int radius;
	int dist;

	public List<int> distList = new List<int>();

	void Awake () {
		instance = this;
	}

	void Start () {
	
	}
	
	void Update () {

		CheckDistance();

	}

	public int CheckDistance()
	{
		distList.Clear();
		int amount = 0;

		for (int i = 0; i < klatki.Count; i++) {
			if(klatki[i].GetComponent<Klatka>().hitted())
			{
				klatki.RemoveAt(i);
			} else {
				// Casting truncates, so 149.9 is kept as 149 while 150.2 becomes 150 and is left
				// out. The return value equals distList.Count.
				dist = (int)Vector3.Distance(transform.position, klatki[i].position);
				if(dist < 150) {
					distList.Add(dist);
					amount++;	
				}
			}
		}
		return amount;
	}

	void CheckCages(Vector3 center, float radius)
	{
		int i= 0;
	}
}
