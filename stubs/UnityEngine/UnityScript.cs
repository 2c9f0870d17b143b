// Part of the engine stand-in: stands in for the UnityScript runtime helpers (UnityScript.Lang) that
// scripts converted from UnityScript call.
using System.Globalization;
using System.Text.RegularExpressions;

namespace UnityScript.Lang {
	public static class UnityBuiltins {
		/// <summary>The leading integer of the text ("12.7" → 12, " -3x" → -3); 0 when there is none.</summary>
		public static int parseInt(string value) {
			Match m = Regex.Match(value ?? "", @"^\s*[-+]?\d+");
			return m.Success && int.TryParse(m.Value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int i) ? i : 0;
		}
		/// <summary>The leading number of the text ("1.5e2x" → 150); 0 when there is none.</summary>
		public static float parseFloat(string value) {
			Match m = Regex.Match(value ?? "", @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?");
			return m.Success && float.TryParse(m.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
		}
	}
}
