/*
 * Makes a menu object respond to the mouse according to its type. Hovering starts an animation,
 * and leaving stops it or cross-fades back to idle. A click passes the type and the object's
 * screen position to the main menu. Types not listed in the switches get no hover effect.
 */
using UnityEngine;

public class MenuObj : MonoBehaviour
{
    public MenuObjType typ;
	// Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnMouseEnter()
    {
        switch (typ)
        {
            case MenuObjType.Buty:
            case MenuObjType.Drzwi:
            case MenuObjType.Tabliczka:
            case MenuObjType.Klucz:
                animation.Play();
                break;
            case MenuObjType.Gnojek:
                animation.CrossFade("gnojekSkacze");
                break;
            default:
                break;

        }
    }

    void OnMouseExit()
    {
        switch (typ)
        {
            case MenuObjType.Buty:
            case MenuObjType.Drzwi:
            case MenuObjType.Tabliczka:
            case MenuObjType.Klucz:
                animation.Stop();
                break;
            case MenuObjType.Gnojek:
                animation.CrossFade("gnojekIdle");
                break;
                
            default:
                break;

        }
    }

    void OnMouseDown()
    {
        // Converting to screen pixels gives the menu the click point in screen coordinates rather
        // than world space.
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(transform.position);
        MainMenu.instance.SetMenu(typ,screenPosition);
    }
}
