// Stand-in for the Unity engine (UnityEngine): player preferences kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> strings = new Dictionary<string, string>();

		public static bool HasKey(string key) { return strings.ContainsKey(key); }

		public static string GetString(string key)
		{
			string v;
			return strings.TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value) { strings[key] = value; }
	}
}
