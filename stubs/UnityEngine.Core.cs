// Stand-in for Unity's UnityEngine value types and static services, written for this project's
// console host: Vector2/Vector3, Color and ColorUtility's HTML colour parsing, Random, Debug (log
// lines to a settable writer), Application (data path and quit flag the host reads) and the
// field attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class ColorUtility
	{
		// The colour names Unity accepts, as #RRGGBB.
		private static readonly Dictionary<string, string> names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "red", "FF0000" }, { "cyan", "00FFFF" }, { "blue", "0000FF" }, { "darkblue", "0000A0" },
			{ "lightblue", "ADD8E6" }, { "purple", "800080" }, { "yellow", "FFFF00" }, { "lime", "00FF00" },
			{ "fuchsia", "FF00FF" }, { "white", "FFFFFF" }, { "silver", "C0C0C0" }, { "grey", "808080" },
			{ "black", "000000" }, { "orange", "FFA500" }, { "brown", "A52A2A" }, { "maroon", "800000" },
			{ "green", "008000" }, { "olive", "808000" }, { "navy", "000080" }, { "teal", "008080" },
			{ "aqua", "00FFFF" }, { "magenta", "FF00FF" },
		};

		// "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name.
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default(Color);
			if (string.IsNullOrEmpty(htmlString)) return false;
			string hex;
			if (htmlString[0] == '#') hex = htmlString.Substring(1);
			else if (!names.TryGetValue(htmlString, out hex)) return false;
			if (hex.Length == 3 || hex.Length == 4)
			{
				var wide = new char[hex.Length * 2];
				for (int i = 0; i < hex.Length; i++) wide[2 * i] = wide[2 * i + 1] = hex[i];
				hex = new string(wide);
			}
			if (hex.Length == 6) hex += "FF";
			if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint v))
				return false;
			color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public static class Random
	{
		private static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// A number in [0, 1].
		public static float value { get { return (float)rng.NextDouble(); } }

		// min <= result < max (min when max <= min).
		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
		}

		// min <= result <= max.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}
	}

	public static class Debug
	{
		private static TextWriter writer;

		// Where log lines go (default: standard error).
		public static TextWriter Writer
		{
			get { return writer ?? Console.Error; }
			set { writer = value; }
		}

		public static void Log(object message) { Writer.WriteLine(message); }
		public static void LogWarning(object message) { Writer.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Writer.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Writer.WriteLine("Exception: " + exception); }
	}

	public static class Application
	{
		private static string dataPath;

		// Where save data goes: set by the host (--data DIR); default ./userdata.
		public static string persistentDataPath
		{
			get { return dataPath ?? Path.GetFullPath("userdata"); }
			set { dataPath = value is null ? null : Path.GetFullPath(value); }
		}

		// Set by Quit(); the host ends its loop when it sees it.
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }
	}
}
