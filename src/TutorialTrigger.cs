/*
 * Shows the localized text for TextKey with avatar while the Player is inside, and an empty text
 * when it leaves.
 */
using UnityEngine;

class TutorialTrigger : MonoBehaviour {

	public Font font;
	public string TextKey;
	public AvatarM avatar;
	
	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Player") {
		    UI.instance.Showtext(TextManager.GetText(TextKey), avatar);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.tag == "Player") {
            UI.instance.Showtext(string.Empty, avatar);
        }
	}
}
