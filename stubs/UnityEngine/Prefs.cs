// Stand-in for the engine's PlayerPrefs (UnityEngine), written for this game's build: values live in
// memory and, when PlayerPrefs.path is set, in a plain text file rewritten on every Set.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		// Not engine API. Setting it forgets the values in memory and loads the file if it exists;
		// null keeps the values in memory only. One "type<TAB>key<TAB>value" line per key.
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (file == null || !File.Exists(file))
					return;
				foreach (string line in File.ReadAllLines(file))
				{
					string[] f = line.Split('\t', 3);
					int i;
					float x;
					if (f.Length < 3)
						continue;
					if (f[0] == "int" && int.TryParse(f[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
						values[f[1]] = i;
					else if (f[0] == "float" && float.TryParse(f[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
						values[f[1]] = x;
					else if (f[0] == "string")
						values[f[1]] = f[2];
				}
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		static void Set(string key, object value)
		{
			values[key] = value;
			if (file == null)
				return;
			var lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add((kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + kv.Key + "\t"
					+ string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value));
			File.WriteAllLines(file, lines);
		}
	}
}
