// Stand-in for Unity's API: PlayerPrefs and Application
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// Set by the host.
		public static string persistentDataPath { get; set; }

		/// <summary>
		/// Only logs the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	// Kept as key=value lines in PlayerPrefs.txt under Application.persistentDataPath.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_data;
		static string s_folder;

		static Dictionary<string, string> Data
		{
			get
			{
				string folder = Application.persistentDataPath;
				if (s_data != null && s_folder == folder) return s_data;
				s_data = new Dictionary<string, string>();
				s_folder = folder;
				string file = FilePath();
				if (file != null && File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						int i = line.IndexOf('=');
						if (i > 0) s_data[line.Substring(0, i)] = line.Substring(i + 1);
					}
				}
				return s_data;
			}
		}

		static string FilePath() { return s_folder == null ? null : Path.Combine(s_folder, "PlayerPrefs.txt"); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s; int v;
			return Data.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value) { Data[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static void Save()
		{
			Dictionary<string, string> data = Data;
			string file = FilePath();
			if (file == null) return;
			Directory.CreateDirectory(s_folder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in data) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(file, lines);
		}
	}
}
