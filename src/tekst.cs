/*
 * When SuperLosUcieka enters, sets its LosUcieka camdist to 25. Unless a cutscene is running, it
 * also shows JUMP_ON_HORSE, hidden after three seconds.
 */
using UnityEngine;

public class tekst : MonoBehaviour
{

     void OnTriggerEnter(Collider other)
    {
        if (other.name == "SuperLosUcieka") 
            {
            warnMoose();
            other.gameObject.GetComponent<LosUcieka>().camdist=25;
        }
    }
	
	void warnMoose()
	{
		if (!UI.instance.cutScene) {
			UI.instance.Showtext(TextManager.GetText("JUMP_ON_HORSE"),AvatarM.Mucha);
			Invoke("offTxt",3);
		}
	}
	
	void offTxt()
	{
		UI.instance.showtext = false;
	}
}
