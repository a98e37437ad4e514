/*
 * Starts the linked CutScene two seconds after StartScene, still subject to its checks.
 */
using UnityEngine;
using System.Collections;

public class InitCutScene : MonoBehaviour {

	public CutScene cs;
	
	public void StartScene()
	{
		StartCoroutine(StartCutScene());
	}

	IEnumerator StartCutScene()
	{
		yield return new WaitForSeconds(2);
		cs.Init();
	}
}
