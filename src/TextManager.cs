/*
 * Keeps one language's strings in a static table loaded from a Resources text asset under
 * Languages/. The asset is named by the saved "jezyk" preference, which defaults to English.
 * setLang only stores the choice (0 Polski, 1 English, other values ignored); changeLang or the
 * next Awake loads it. GetText returns an entry with each "|" turned into a newline, or an empty
 * string for an unknown key.
 */
using System.IO;
using UnityEngine;
using System.Collections;

public class TextManager : MonoBehaviour {
    public static TextManager instance;
    private static Hashtable textTable;

    private TextManager()
    {
    }

    private void Awake()
    {
        instance = this;
        LoadLanguage(PlayerPrefs.GetString("jezyk", "English"));
    }

    public static void changeLang ()
    {
        LoadLanguage(PlayerPrefs.GetString("jezyk", "English"));

    }

    public static void setLang(int i)
    {        
        if (i == 0) {
                PlayerPrefs.SetString("jezyk", "Polski");
        }
        else if (i == 1){
            Debug.Log("sds");
            PlayerPrefs.SetString("jezyk", "English");
        }
    }

    //Loads a new language
    public static bool LoadLanguage(string filename)
	{
		string assetPath = "Languages/" + filename;
		TextAsset textAsset = Resources.Load(assetPath, typeof(TextAsset)) as TextAsset;

		if (textAsset == null) {
			Debug.Log(assetPath + " file not found.");
			return false;
		}
		if (textTable == null) {
			textTable = new Hashtable();
		}
		textTable.Clear();
		StringReader sr = new StringReader(textAsset.text);
		
		// Lines are read in pairs, key then value. A trailing odd line is dropped, and a repeated
		// key keeps its first value while logging an error.
		while (true) {
			string key = sr.ReadLine();
			string value = sr.ReadLine();

			if (key != null && value != null) {
                try
                {
                    textTable.Add(key, value);
                }
                catch
                {
                    Debug.LogError("MultipleKeys in language file");
                }
			} else {
				break;
			}
		}

		sr.Close();
		return true;
    }

	
	public static string GetText(string key)
	{
		string value = textTable[key] as string;
		return value != null ? value.Replace("|","\n") : string.Empty;
	}
}
