// Stand-in for Unity's UnityEngine value types and static services, written for this project's
// console host: Vector2/Vector3, Color and ColorUtility's HTML colour parsing, Random, Debug (log
// lines to standard error), Application (data path and quit flag the host reads) and the field
// attributes the scripts carry.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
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
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public static class ColorUtility
	{
		// "#RRGGBB" or "#RRGGBBAA".
		public static bool TryParseHtmlString(string htmlString, out Color color)
		{
			color = default(Color);
			if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#') return false;
			string hex = htmlString.Length == 7 ? htmlString.Substring(1) + "FF" : htmlString.Substring(1);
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

		// A number in [0, 1).
		public static float value { get { return (float)rng.NextDouble(); } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Application
	{
		// Where save data goes: set by the host (--data DIR); default ./userdata.
		public static string persistentDataPath { get; set; } = Path.GetFullPath("userdata");

		// Set by Quit(); the host ends its loop when it sees it.
		public static bool quitRequested;

		public static void Quit() { quitRequested = true; }
	}
}
