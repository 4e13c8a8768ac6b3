/// <summary>
/// A serializable pair of a key string and a value string.
/// </summary>
[System.Serializable]
public class ActionKeyPair {
	public string key;
	public string value;
}
