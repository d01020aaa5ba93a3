// Stand-in for the game engine's PlayerPrefs: keys and values kept in a text file (one
// "type<TAB>key<TAB>value" line each), read on first use and written by Save, so settings and high
// scores outlast a run.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string _Path = "PlayerPrefs.txt";
		static Dictionary<string, object> _Values;

		/// <summary>The file; setting it drops what was read from the old one.</summary>
		public static string Path
		{
			get => _Path;
			set { _Path = value; _Values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (_Values == null)
				{
					_Values = new Dictionary<string, object>();
					if (File.Exists(_Path))
					{
						foreach (string[] f in File.ReadAllLines(_Path).Select(l => l.Split('\t')).Where(f => f.Length == 3))
						{
							_Values[f[1]] = f[0] == "i" ? (object)int.Parse(f[2], CultureInfo.InvariantCulture) : float.Parse(f[2], CultureInfo.InvariantCulture);
						}
					}
				}
				return _Values;
			}
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0.0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

		public static void Save()
		{
			File.WriteAllLines(_Path, Values.Select(p => (p.Value is int ? "i" : "f") + "\t" + p.Key + "\t" + ((System.IFormattable)p.Value).ToString(null, CultureInfo.InvariantCulture)));
		}
	}
}
