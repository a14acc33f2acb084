// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath, read at first use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		internal static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), value = Unescape(p[2]);
						s_Values[key] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value;
					}
				return s_Values;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s) => s.Replace("\\\\", "\u0001").Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\u0001", "\\");

		/// <summary>Forgets what was read, so the next use reads the file again (after the host moves or clears it).</summary>
		internal static void Unload() => s_Values = null;

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Each SetInt or SetString rewrites the whole file straight away in this stub, whereas
			// Unity holds changes in memory until Save is called or the application quits.
			Save();
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(kv =>
				(kv.Value is int ? "i" : "s") + "\t" + Escape(kv.Key) + "\t" +
				Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}
}
