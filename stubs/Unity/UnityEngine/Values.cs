// Stand-in for the Unity engine's value types, maths, enums and inspector attributes (stubs/Unity).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 one => new Vector2(1, 1);

		public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 one => new Vector3(1, 1, 1);
	}

	// Keeps the rotation as Euler angles in [0, 360), which is all the scripts read back.
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; private set; }

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(wrap(x), wrap(y), wrap(z)) };

		static float wrap(float angle)
		{
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1)
		{
		}
	}

	public struct Rect
	{
		/// <summary>
		/// The constructor drops its arguments, so every Rect here is empty, unlike Unity, which
		/// keeps position and size.
		/// </summary>
		public Rect(float x, float y, float width, float height)
		{
		}
	}

	public static class Mathf
	{
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);

		public static float Min(float a, float b) => a < b ? a : b;

		public static float Round(float f) => (float)Math.Round(f);

		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// Leaves out max; with reversed bounds the value lies between them, never max.
		public static int Range(int min, int max) => min + (int)(rng.NextDouble() * ((double)max - min));

		/// <summary>
		/// NextDouble lies in [0, 1), so 1 never comes out, unlike Unity, whose Random.value can
		/// also return 1.
		/// </summary>
		public static float value => (float)rng.NextDouble();
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WP8Player = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}
}
