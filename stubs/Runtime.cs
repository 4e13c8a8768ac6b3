// Stand-in for Unity's UnityEngine (the host engine is not here): Application, Debug, PlayerPrefs,
// AssetBundle and WWW, with only the members that the game's scripts and the start call.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string version = "1.0";
		/// <summary>The host sets these; PlayerPrefs are saved under persistentDataPath.</summary>
		public static string persistentDataPath = Path.GetTempPath();
		public static string streamingAssetsPath = "StreamingAssets";
		/// <summary>Only in this stand-in: the last URL that OpenURL was given.</summary>
		public static string openedURL;

		public static void OpenURL(string url)
		{
			openedURL = url;
			System.Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.Error.WriteLine(message); }
	}

	/// <summary>Ints, floats and strings by key, saved to a file under Application.persistentDataPath
	/// and read back on first use.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath)) {
					foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t'))) {
						values[line[0]] = line[1] == "i" ? int.Parse(line[2]) : line[1] == "f" ? float.Parse(line[2], System.Globalization.CultureInfo.InvariantCulture) : (object)line[2];
					}
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object value) && value is T ? (T)value : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + System.Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)));
		}
	}

	/// <summary>A bundle here is a text file that lists its assets' names, one a line.</summary>
	public class AssetBundle : Object
	{
		HashSet<string> assetNames;

		public static AssetBundle LoadFromFile(string path)
		{
			return new AssetBundle { name = Path.GetFileName(path), assetNames = new HashSet<string>(File.ReadAllLines(path).Select(l => l.Trim())) };
		}

		/// <summary>A blank placeholder of the type, named after the asset; null when it is not listed.</summary>
		public Object LoadAsset(string name, System.Type type)
		{
			if (!assetNames.Contains(name)) return null;
			var asset = (Object)System.Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
	}

	public static class WWW
	{
		/// <summary>Encodes as a form field, spaces as "+".</summary>
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
