// Stands in for the Android platform's Android.Util (attribute sets, logging, Base64, display metrics).
using System;

namespace Android.Util
{
	public interface IAttributeSet
	{
		string GetAttributeValue(string namespaceUri, string name);
	}

	public static class Log
	{
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }

		public static int Warn(string tag, string msg) { return Write("W", tag, msg); }

		public static int Info(string tag, string msg) { return Write("I", tag, msg); }

		private static int Write(string level, string tag, string msg)
		{
			System.Diagnostics.Trace.WriteLine(level + "/" + tag + ": " + msg);
			return 0;
		}
	}

	[Flags]
	public enum Base64Flags { Default = 0 }

	public static class Base64
	{
		public static byte[] Decode(string str, Base64Flags flags) { return Convert.FromBase64String(str); }

		/// <summary>
		/// Output has no line breaks, unlike Android's default flags, which wrap lines and add a
		/// trailing newline.
		/// </summary>
		public static string EncodeToString(byte[] input, Base64Flags flags) { return Convert.ToBase64String(input); }
	}

	public enum ComplexUnitType { Dip = 1, Sp = 2 }

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; } = 720;

		public int HeightPixels { get; set; } = 1280;
	}
}
