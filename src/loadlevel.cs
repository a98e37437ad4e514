/*
 * load reloads the current scene by name; load0 turns both particle objects on.
 */
using UnityEngine;

public class loadlevel : MonoBehaviour {

	public GameObject particle1;
	public GameObject particle2;

	void Start () {
	}

	public void load()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void load0()
	{
		particle1.SetActive(true);
		particle2.SetActive(true);
	}
}
