// Stand-in for PreviewLabs.PlayerPrefs (outside code): integer and boolean settings kept as
// "key=value" lines in PlayerPrefs.txt in the working folder, read once and written on Flush.
using System.Collections.Generic;
using System.IO;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static string s_path = "PlayerPrefs.txt";
		static Dictionary<string, string> s_values;

		// Points the settings at another file; it is read again on the next call.
		public static string FilePath
		{
			get { return Path.GetFullPath(s_path); }
			set { s_path = value; s_values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(s_path))
						foreach (string line in File.ReadAllLines(s_path))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								s_values[line.Substring(0, eq)] = line.Substring(eq + 1);
						}
				}
				return s_values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			int result;
			return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static bool GetBool(string key) { return GetInt(key, 0) == 1; }

		public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }

		public static void Flush()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values)
				lines.Add(p.Key + "=" + p.Value);
			File.WriteAllLines(s_path, lines);
		}
	}
}
