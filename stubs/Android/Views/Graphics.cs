// Stands in for the Android platform's Android.Graphics and Android.Graphics.Drawables (blank placeholders).
using System.Globalization;
using System.IO;

namespace Android.Graphics
{
	public struct Color
	{
		private readonly int argb;

		public Color(int argb) { this.argb = argb; }

		public int ToArgb() { return argb; }

		public static Color Black { get { return new Color(unchecked((int)0xFF000000)); } }

		public static Color Parse(string colorString)
		{
			string hex = colorString.TrimStart('#');
			int argb = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return new Color(hex.Length <= 6 ? unchecked((int)0xFF000000) | argb : argb);
		}
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
	}

	public class Bitmap : Java.Lang.Object
	{
		public Bitmap(int width, int height) { Width = width; Height = height; }

		public int Width { get; }

		public int Height { get; }

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) { return new Bitmap(dstWidth, dstHeight); }

		public bool Compress(CompressFormat format, int quality, Stream stream) { return true; }

		public class CompressFormat : Java.Lang.Object
		{
			public static CompressFormat Jpeg { get; } = new CompressFormat();
		}
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length) { return new Bitmap(1, 1); }

		public static Bitmap DecodeFile(string pathName) { return File.Exists(pathName) ? new Bitmap(1, 1) : null; }
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		public Rect Bounds { get; } = new Rect();

		public void SetBounds(int left, int top, int right, int bottom)
		{
			Bounds.Left = left; Bounds.Top = top; Bounds.Right = right; Bounds.Bottom = bottom;
		}
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

		public Bitmap Bitmap { get; }
	}
}
