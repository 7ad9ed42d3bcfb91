// Stands in for the SignaturePad component of the Android platform build (a blank signature pad).
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;

namespace SignaturePad
{
	public class SignaturePadView : RelativeLayout
	{
		public SignaturePadView(Context context) : base(context) { Init(context); }

		public SignaturePadView(Context context, IAttributeSet attrs) : base(context, attrs) { Init(context); }

		public SignaturePadView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Init(context); }

		private void Init(Context context)
		{
			AddView(BackgroundImageView = new ImageView(context));
			AddView(Caption = new TextView(context));
			AddView(SignaturePrompt = new TextView(context));
			AddView(ClearLabel = new TextView(context));
		}

		public ImageView BackgroundImageView { get; private set; }

		public TextView Caption { get; private set; }

		public TextView SignaturePrompt { get; private set; }

		public TextView ClearLabel { get; private set; }

		public Color StrokeColor { get; set; }

		/// <summary>
		/// Always true here, even after drawing; the real pad gives false once strokes exist.
		/// </summary>
		public bool IsBlank { get { return true; } }

		public Bitmap GetImage(bool shouldCrop) { return new Bitmap(); }
	}
}
