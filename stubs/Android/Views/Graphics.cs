// Stands in for the Android platform's Android.Graphics and Android.Graphics.Drawables (blank placeholders; a decoded bitmap keeps its file's bytes).
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		public static Color Black { get { return new Color(); } }
	}

	public class Rect : Java.Lang.Object
	{
		public int Right;
	}

	public class Bitmap : Java.Lang.Object
	{
		internal byte[] Bytes = new byte[0];

		/// <summary>
		/// Returns an empty bitmap; Android returns a scaled copy of the source.
		/// </summary>
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) { return new Bitmap(); }

		public void Recycle() { Bytes = new byte[0]; }

		public bool Compress(CompressFormat format, int quality, Stream stream) { stream.Write(Bytes, 0, Bytes.Length); return true; }

		public class CompressFormat : Java.Lang.Object
		{
			public static CompressFormat Jpeg { get; } = new CompressFormat();
		}
	}

	public static class BitmapFactory
	{
		/// <summary>
		/// Ignores the data; Android decodes it.
		/// </summary>
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) { return new Bitmap(); }

		public static Bitmap DecodeFile(string pathName) { return File.Exists(pathName) ? new Bitmap() { Bytes = File.ReadAllBytes(pathName) } : null; }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; } = new Rect();

		public void SetBounds(int left, int top, int right, int bottom) { Bounds.Right = right; }
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { }
	}
}
