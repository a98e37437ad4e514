/*
 * Stores one save per slot as a binary file in the user's Personal folder, named by slot number.
 * SaveData serializes itself through ISerializable. Each field is stored under the decimal text of
 * its key constant's GetHashCode, and position plus rotation travel as one seven-float array. Save
 * and Load take the slot from the PlayerPrefs value setSlot. DeleteSave takes an explicit slot and
 * shifts later slots down to keep the numbering contiguous. Loading binds types through a binder
 * that resolves against the running assembly and rejects any type other than SaveData.
 */
using UnityEngine;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;

[System.Serializable]
public class SaveData : ISerializable
{
	public int month = 1;
	public int day = 1;
	public int year = 2013;
	public string time = "00:00:00";

	public string playerName = "Player";
	public int points;
	public int pointsOnStart;
	public int levelReached = 1;
    public string levelReachedName = "none";
	public bool[] apples;
	public Vector3 losPosition;
	public Quaternion losRotation;
	public int[] logicVariables;
	public int drogowskaz = 0;
    private const string monthKey = "month";
    private const string dayKey = "day";
    private const string yearKey = "year";
    private const string timeKey = "time";
    private const string playerNameKey = "playerName";
    private const string pointsKey = "points";
    private const string pointsOnStarKey = "pointsStart";
    private const string levelReachedKey = "levelReached";
    private const string levelReachedNameKey = "levelReachedName";
    private const string applesKey = "apples";
    private const string losPosKey = "losPos";
    private const string logicKey = "logic";
    private const string currentDrogowskazKey = "drogowskaz";





    public SaveData() { }
    /// <summary>
    /// The formatter calls this when loading. SerializationInfo.GetValue throws for a missing name,
    /// so every key must be present. A file lacking any key fails to load, and Load then returns
    /// null.
    /// </summary>
    public SaveData(SerializationInfo info, StreamingContext ctxt)
    {
        this.month = (int)info.GetValue(monthKey.GetHashCode().ToString(), typeof(int));
        this.day = (int)info.GetValue(dayKey.GetHashCode().ToString(), typeof(int));
        this.year = (int)info.GetValue(yearKey.GetHashCode().ToString(), typeof(int));
        this.time = (string)info.GetValue(timeKey.GetHashCode().ToString(), typeof(string));
        this.playerName = (string)info.GetValue(playerNameKey.GetHashCode().ToString(), typeof(string));
        this.points = (int)info.GetValue(pointsKey.GetHashCode().ToString(), typeof(int));
        this.pointsOnStart = (int)info.GetValue(pointsOnStarKey.GetHashCode().ToString(), typeof(int));
        this.levelReached = (int)info.GetValue(levelReachedKey.GetHashCode().ToString(), typeof(int));
        this.levelReachedName = (string)info.GetValue(levelReachedNameKey.GetHashCode().ToString(), typeof(string));
        this.apples = (bool[])info.GetValue(applesKey.GetHashCode().ToString(), typeof(bool[]));
        FloatsToTransform((float[])info.GetValue(losPosKey.GetHashCode().ToString(), typeof(float[])),out losPosition,out losRotation);
        this.logicVariables = (int[])info.GetValue(logicKey.GetHashCode().ToString(), typeof(int[]));
        this.drogowskaz = (int)info.GetValue(currentDrogowskazKey.GetHashCode().ToString(), typeof(int));

    }

    /// <summary>
    /// Writes the same keys the deserializing constructor reads. Renaming a key constant changes
    /// its hashed name, so files written under the old name stop loading.
    /// </summary>
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
        info.AddValue(monthKey.GetHashCode().ToString(), month);
        info.AddValue(dayKey.GetHashCode().ToString(), day);
        info.AddValue(yearKey.GetHashCode().ToString(), year);
        info.AddValue(timeKey.GetHashCode().ToString(), time);
        info.AddValue(playerNameKey.GetHashCode().ToString(), playerName);
        info.AddValue(pointsKey.GetHashCode().ToString(), points);
        info.AddValue(pointsOnStarKey.GetHashCode().ToString(), pointsOnStart);
        info.AddValue(levelReachedKey.GetHashCode().ToString(), levelReached);
        info.AddValue(levelReachedNameKey.GetHashCode().ToString(), levelReachedName);
        info.AddValue(applesKey.GetHashCode().ToString(), apples);
        info.AddValue(losPosKey.GetHashCode().ToString(), TransformToFloats(losPosition,losRotation));
        info.AddValue(logicKey.GetHashCode().ToString(), logicVariables);
        info.AddValue(currentDrogowskazKey.GetHashCode().ToString(), drogowskaz);
    }

	/// <summary>
	/// Indices 0 to 2 hold the position x, y and z. Indices 3 to 6 hold the rotation x, y, z and w.
	/// FloatsToTransform reads the same order.
	/// </summary>
	private float[] TransformToFloats(Vector3 v, Quaternion r)
	{
		float[] retVal = new float[7];
		retVal [0] = v.x;
		retVal [1] = v.y;
		retVal [2] = v.z;
		retVal [3] = r.x;
		retVal [4] = r.y;
		retVal [5] = r.z;
		retVal [6] = r.w;
		return retVal;
	}

	/// <summary>
	/// Assigning every component of both out structs satisfies C# definite assignment. f needs at
	/// least 7 elements.
	/// </summary>
	private void FloatsToTransform(float[] f, out Vector3 v, out Quaternion r)
	{
		v.x = f [0];
		v.y = f [1];
		v.z = f [2];
		r.x = f [3];
		r.y = f [4];
		r.z = f [5];
        r.w = f[6];
	}
}

public class SaveSystem : MonoBehaviour
{

    private const string path = "/Galradex/SuperLos/";
    private const string filename = "SaveData";
    private const string extension = ".agt";

    public static void Save(SaveData data)
    {
        try
        {
            // The file name is SaveData plus the slot number plus .agt, so slot 2 gives
            // SaveData2.agt.
            string full = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + path + filename + PlayerPrefs.GetInt("setSlot",4) + extension;

            // CreateDirectory does nothing if the folder already exists. FileMode.Create replaces
            // any earlier save in the slot.
            Directory.CreateDirectory(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + path);

            Stream fs = File.Open(full, FileMode.Create);

			BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new VersionDeserializationBinder(); 
			formatter.Serialize (fs, data);


			Debug.Log ("* GameSaved");

			fs.Close ();
		}
		catch
		{
			// Failures are only logged, and the caller is not told.
			Debug.Log ("SaveError");
		}
	}

	public static void DeleteSave(int i)
	{
		string full = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + path + filename + i.ToString() + extension;

		var num = PlayerPrefs.GetInt ("SaveSlots", 0);

		// An index at or past the slot count changes nothing. Example with 3 slots and i = 0: file
		// 0 is deleted and SaveSlots becomes 2. Then slot 1 moves to 0 and slot 2 to 1, for both
		// names and files.
		if (i < num) {

			File.Delete (full);

			PlayerPrefs.SetInt ("SaveSlots", num - 1);

			while(++i<num)
			{
				var f = PlayerPrefs.GetString("slotName"+i,string.Empty);

				PlayerPrefs.SetString("slotName"+(i-1),f);

				File.Move (System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + path + filename + i.ToString() + extension,
				           System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + path + filename + (i - 1).ToString() + extension);
			}
		}
	}

	public static SaveData Load()
	{
		// MainMenu sets setSlot before starting or loading a game.
		string full = System.Environment.GetFolderPath (System.Environment.SpecialFolder.Personal) + path + filename + PlayerPrefs.GetInt ("setSlot",0) + extension;
		Debug.Log ("* Loading game : " + full);

		// Returns null when the file is missing or deserialization throws; either case is only
		// logged.
		if (File.Exists (full)) {
			SaveData data = new SaveData ();

			Stream fs = File.Open (full, FileMode.Open);

			try {
				BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new VersionDeserializationBinder(); 
				data = (SaveData)formatter.Deserialize (fs);

				fs.Close ();

                return data;
			}
			catch {
				Debug.Log ("* Error loading");
			}
			
			fs.Close();
		} else {
			Debug.Log ("* No Save");
			return null;
		}
		return null;
	}
    public sealed class VersionDeserializationBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                System.Type typeToDeserialize = null;

                // The assembly recorded in the file is replaced by the running one, so a type name
                // written by another build still resolves here.
                assemblyName = Assembly.GetExecutingAssembly().FullName;


                // The following line of code returns the type.
                typeToDeserialize = System.Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

                // Throwing aborts Deserialize, and Load catches the exception and returns null.
                if (typeToDeserialize != typeof(SaveData))
                    throw new SerializationException("Unexpected type in save data: " + typeName);

                return typeToDeserialize;
            }

            // Returning null lets the formatter use its default type lookup.
            return null;
        }
    }
}
