/*
 * Any collider entering this trigger loads the next level; there is no tag check.
 */
using UnityEngine;

public class OnEnter : MonoBehaviour {

	void OnTriggerEnter()
	{
		GameLogic.LoadNextLevel();
	}
}
