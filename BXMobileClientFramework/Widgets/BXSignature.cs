/*
 * Signature pad field that returns its drawing as PNG FileData through ICustomControlField. The
 * getter renders the drawing again whenever the pad has strokes, or when no value is held. A value
 * set from outside is therefore returned only while the pad stays blank. Setting IsEditable to
 * false blocks all touch input.
 */
using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using BxServiceCommon.Data;
using SignaturePad;

namespace BXMobileClientFramework.Widgets
{
	public class BXSignature : SignaturePadView, ICustomControlField
	{
		#region Member

		private FileData myFile;

		#endregion

		#region Properties

		public bool IsEditable { get; set; }
		#endregion

		#region Init

		public BXSignature(Context context)
			: base(context)
		{
			Init();
		}

		public BXSignature(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
			Init();
		}

		public BXSignature(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Init();
		}

		private void Init()
		{
			BackgroundImageView.SetAdjustViewBounds(true);
			Caption.SetText(Resource.String.SignatureCaptionText);
			SignaturePrompt.SetText(Resource.String.SignaturePromptText);
			// The clear label shows only the cancel icon, and tapping it also drops any stored
			// value.
			ClearLabel.Text = "";

			Drawable dr = Resources.GetDrawable(Resource.Drawable.icon_cancel);
			ClearLabel.SetCompoundDrawablesWithIntrinsicBounds(dr, null, null, null);
			ClearLabel.Click += (sender, e) => myFile = null;

			StrokeColor = Color.Black;

			IsEditable = true;
		}
		#endregion

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (IsEditable)
			{
				return base.OnTouchEvent(e);
			}
			else
			{
				return false;
			}
		}


		#region ICustomControlField Members

		public string CustomFieldName
		{
			get { return ContentDescription; }
		}

		public object CustomValue
		{
			get
			{
				// A blank pad with no stored value still produces a rendered blank image.
				if (myFile == null || !IsBlank)
					GetValue();
				return myFile;
			}

			set
			{
				myFile = (FileData)value;
			}
		}

		void GetValue()
		{
			myFile = new FileData();
			// The name carries the local time down to ten-thousandths of a second.
			myFile.FileName = $"signature_{DateTime.Now.ToString("yyyyMMddHHmmssffff")}.png";
			myFile.File = Utility.ToBase64String(GetImage(true));
		}

        public bool IsCustomControl { get ; set ; }
        #endregion
    }
}
