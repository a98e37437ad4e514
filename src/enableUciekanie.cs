/*
 * Reads a one-shot PlayerPrefs flag, "uciekanie", on load and chooses which of two object setups
 * is active.
 */
using UnityEngine;

public class enableUciekanie : MonoBehaviour {

	[SerializeField] private GameObject los;
	[SerializeField] private GameObject los1;
	[SerializeField] private GameObject car;
	[SerializeField] private GameObject uciekanie;

	void Awake () {
		if(PlayerPrefs.GetInt("uciekanie",0)==1)
		{
			los.SetActive(false);
			los1.SetActive(true);
			car.SetActive(true);
			uciekanie.SetActive(true);
		}
		else
		{
			los.SetActive(true);
			car.SetActive(false);
			uciekanie.SetActive(false);
		}
			// The reset means the next load uses the default setup unless something sets the flag
			// to 1 again.
			PlayerPrefs.SetInt("uciekanie",0);

	}
}
