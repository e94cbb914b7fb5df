// Stand-in for Unity's PlayerPrefs (Unity cannot be had here): saved values in a plain text file, one
// "<i|f|s><tab>key<tab>value" line each, with \\, \t, \n and \r escaped. The file is the environment variable
// GAME_PREFS, else PlayerPrefs.txt in the working directory; it is read on first use and written by Save (and
// by Application.Quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Values kept between runs.</summary>
	public class PlayerPrefs
	{
		static Dictionary<string, object> mValues;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_PREFS");
				return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
			}
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (mValues is null)
				{
					mValues = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string value = Unescape(parts[2]);
							if (parts[0] == "i") mValues[Unescape(parts[1])] = int.Parse(value, CultureInfo.InvariantCulture);
							else if (parts[0] == "f") mValues[Unescape(parts[1])] = float.Parse(value, CultureInfo.InvariantCulture);
							else mValues[Unescape(parts[1])] = value;
						}
					}
				}
				return mValues;
			}
		}

		/// <summary>Removes the key.</summary>
		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		/// <summary>The float stored under the key, else defaultValue.</summary>
		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		/// <summary>The int stored under the key, else 0.</summary>
		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		/// <summary>The int stored under the key, else defaultValue.</summary>
		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		/// <summary>The string stored under the key, else "".</summary>
		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		/// <summary>The string stored under the key, else defaultValue.</summary>
		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		/// <summary>Stores a float.</summary>
		public static void SetFloat(string key, float value)
		{
			Values[key] = value;
		}

		/// <summary>Stores an int.</summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		/// <summary>Stores a string.</summary>
		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		/// <summary>Writes every value to the file.</summary>
		public static void Save()
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(FilePath, text.ToString());
		}

		/// <summary>Forgets the values read; the file is read again on next use.</summary>
		internal static void Forget()
		{
			mValues = null;
		}

		static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string text)
		{
			StringBuilder plain = new StringBuilder();
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == '\\' && i + 1 < text.Length)
				{
					c = text[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				plain.Append(c);
			}
			return plain.ToString();
		}
	}
}
