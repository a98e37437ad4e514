/*
 * Shows the WROG text with the Mucha avatar whenever anything enters.
 */
using UnityEngine;

public class tekstKoparka : MonoBehaviour {

	void OnTriggerEnter () {
		UI.instance.Showtext(TextManager.GetText("WROG"), AvatarM.Mucha);
	}
}
