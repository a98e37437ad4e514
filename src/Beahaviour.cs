/*
 * Moves dzieciak between the shoulders of los and a standing pose, and swaps two stone objects.
 * End attaches dzieciak only when pozycjaDzieciakaPoZejsciu is unset, and OnStart releases it only
 * when that field is set. End has the name that CutScene sends with SendMessage when a scene
 * finishes.
 */
using UnityEngine;

class Beahaviour : MonoBehaviour {
    public GameObject dzieciak;
    public GameObject los;
    public AnimationClip dzieciaknaramieniu;
    public Transform pozycjaDzieciakaPoZejsciu;
    
    public GameObject kamienprzed;  // wymiana kamieni pod koniec - bo ten niszczy sie co do pojedyncenego elementu
    public GameObject kamienpo;
    
    public void OnStart()
    {   
        //dzieciak wskakuje do klatki na koniec animacji
        if (pozycjaDzieciakaPoZejsciu)
        {
            dzieciak.transform.position = pozycjaDzieciakaPoZejsciu.position;
            dzieciak.transform.rotation = pozycjaDzieciakaPoZejsciu.rotation;
            dzieciak.transform.parent=null;

            // Stopping first and then removing the clip drops the shoulder pose before IdlePlayer
            // starts choosing idle clips again.
            dzieciak.animation.Stop();  // restart
            dzieciak.animation.RemoveClip("naramieniu");

            dzieciak.GetComponent<IdlePlayer>().PlayAgain();
        }

    }

    public void End()
    {
        //dzieciak wchodzi na barki misiokow
        if (dzieciak && !pozycjaDzieciakaPoZejsciu)
        {
            // The bone path must exist under los, because Transform.Find returns null otherwise
            // and reading t.position then throws.
            Transform t = los.transform.Find("model/Root/Hips/Spine/Spine1/Spine2/Neck");
            
            dzieciak.transform.rotation = los.transform.rotation;
            // The offsets use dzieciak's axes after its rotation is copied from los: 0.75 below
            // the bone, 0.65 behind it and 0.1 to its left.
            dzieciak.transform.position =  t.position
                                            - Vector3.up*0.75f
                                            - dzieciak.transform.forward*0.65f
                                            - dzieciak.transform.right*0.1f;
            
            // Parenting to the bone keeps the world pose just set, so from here on dzieciak
            // follows the neck as los animates.
            dzieciak.transform.parent = t;
            // Cancels IdlePlayer's pending Play so idle clips do not cross-fade over the shoulder
            // clip.
            dzieciak.GetComponent<IdlePlayer>().Stop();
            dzieciak.animation.AddClip(dzieciaknaramieniu, "naramieniu");
            dzieciak.animation.Play("naramieniu");
        }

        //ostatnia wymiana kamieni
        if (kamienpo && kamienprzed)
        {
            kamienprzed.SetActiveRecursively(false);
            kamienpo.SetActiveRecursively(true);
        }
    }
}
