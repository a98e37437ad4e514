/// Named level flag; entries restored from a save carry only the hash.
[System.Serializable]
public class LogicVariable
{
	public string name = "";
	public int value;
	int hash;

	public int Hash
	{
		get { return string.IsNullOrEmpty(name) ? hash : name.GetHashCode(); }
		set { hash = value; }
	}
}
