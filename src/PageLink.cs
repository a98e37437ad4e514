/*
 * Clicking this object opens the address in link, then quits the application.
 */
using UnityEngine;

public class PageLink : MonoBehaviour {
	
	// web address
	public string link = "http://www.onet.pl";
	
	private void OnMouseUp()
	{
		Application.OpenURL(link);
		Application.Quit();
	}
}
