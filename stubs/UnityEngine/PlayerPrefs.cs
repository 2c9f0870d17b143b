// Part of the engine stand-in: stands in for the engine's PlayerPrefs (the player's saved settings),
// kept in a text file so they survive a restart: the path comes from the environment variable
// PLAYERPREFS_PATH, else "playerprefs.prefs" in the working folder. The file is read on first use and
// written on every change, one entry a line: key and value separated by a tab, with
// backslash, tab and line breaks escaped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string path;

		/// <summary>The file; setting it makes the next use read the new file.</summary>
		public static string Path {
			get { return path ?? (path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != "" ? p : "playerprefs.prefs"); }
			set { path = value; values = null; }
		}

		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetString(string key, string value) { Values[key] = value ?? ""; Write(); }

		/// <summary>Forgets what is in memory and reads the file again.</summary>
		public static void Reload() { values = null; Load(); }

		static Dictionary<string, string> Values { get { if (values == null) Load(); return values; } }

		static void Load() {
			values = new Dictionary<string, string>();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path, Encoding.UTF8)) {
				string[] f = line.Split('\t');
				if (f.Length == 2) values[Unescape(f[0])] = Unescape(f[1]);
			}
		}

		static void Write() {
			var sb = new StringBuilder();
			foreach (var e in values.OrderBy(e => e.Key, StringComparer.Ordinal))
				sb.Append(Escape(e.Key)).Append('\t').Append(Escape(e.Value)).Append('\n');
			string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(Path, sb.ToString(), new UTF8Encoding(false));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n"); }
		static string Unescape(string s) {
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
