/*
 * When PlayerPrefs "jezyk" is "English" and an alternative exists, Awake swaps in the English
 * texture. Start gives the inset zero width and height.
 */
using UnityEngine;

public class resizeGUITexture : MonoBehaviour {
	public  Texture2D EngVersion;

	void Awake()
	{
		if(EngVersion!=null && PlayerPrefs.GetString("jezyk")=="English")
		{
			guiTexture.texture = EngVersion;
		}
	}

	// Use this for initialization
	void Start () {

		Rect r =
	new Rect(Screen.width/2, Screen.height/2, 0, 0);
		guiTexture.pixelInset = r;
	}
}
