/*
 * Field styled as a text box that takes a photo with the device camera, shows it as its background
 * and exposes the result as FileData through ICustomControlField. A tap on the right-hand icon
 * either launches the camera or clears the photo, depending on myIsClear. Launching registers this
 * view as the host activity's Photo and starts the capture with an output file under the public
 * pictures folder. OnPhotoResult must run only after that file is written, since it decodes it.
 * CustomValue can also load a stored base64 image.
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

namespace BXMobileClientFramework.Widgets
{
	public class BXPhoto : TextView, ICustomControlField
	{
		#region Member

		/// <summary>
		/// Subfolder of the public pictures directory where captures are saved.
		/// </summary>
		public const String PHOTO_DIR = "BXPhotos";
		Java.IO.File myDirectory;
        Java.IO.File myImage;
		FileData myFile;
		string myFileName;
		Drawable myClearButton;
		Drawable myPhotoButton;
        /// <summary>
        /// True while no photo is shown; it decides which icon the touch handler treats as active
        /// and which action a tap on it runs.
        /// </summary>
        bool myIsClear;

		#endregion

        #region Properties

        public String Base64String
        {
            get
            {
                if (myImage != null)
                    return Utility.ToBase64String(BitmapFactory.DecodeFile(myImage.AbsolutePath));
                else
                    return string.Empty;
            }
        }

        #endregion

        #region Init

        public BXPhoto(Context context)
			: base(context)
		{
            Init();
        }

        public BXPhoto(Context context, IAttributeSet attrs)
			: base(context, attrs)
		{
            Init();
        }

        protected BXPhoto(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
            Init();
        }

        public BXPhoto(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Init();
		}

		private void Init()
		{
			// Height is a third of the screen height in pixels, and width fills the parent.
			LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, Resources.DisplayMetrics.HeightPixels / 3);

			SetBackgroundResource(Resource.Drawable.text_background);

			myClearButton = Resources.GetDrawable(Resource.Drawable.icon_cancel);
			myPhotoButton = Resources.GetDrawable(Resource.Drawable.icon_camera);
			myIsClear = true;

			SetCompoundDrawablesWithIntrinsicBounds(null, null, myPhotoButton, null);
		}
		#endregion

		#region Event Handler

		void Clear_Clicked(object sender, EventArgs e)
		{
			SetBackgroundResource(Resource.Drawable.text_background);
			SetCompoundDrawablesWithIntrinsicBounds(null, null, myPhotoButton, null);
			myImage = null;
			myFile = null;
			myIsClear = true;
		}

		public override bool OnTouchEvent(Android.Views.MotionEvent e)
		{
			if (e.Action == Android.Views.MotionEventActions.Up)
			{
				// The hit area is a strip at the right edge as wide as the icon's bounds. Example:
				// Width 600, PaddingRight 10 and an icon right bound of 48 accept taps whose X is
				// above 542.
				if(myIsClear &&
                    e.GetX() > Width - PaddingRight - myPhotoButton.Bounds.Right)
					BXPhoto_Clicked(null, null);
				if(!myIsClear &&
                    e.GetX() > Width - PaddingRight - myClearButton.Bounds.Right)
					Clear_Clicked(null, null);
			}

			return base.OnTouchEvent(e);
		}

		void BXPhoto_Clicked(object sender, EventArgs e)
		{
			if (IsCameraAvailable())
			{
				// The folder has to exist before the camera is told to write into it.
				CreateDirectoryForPictures();
				(Context as BXActivityBase).Photo = this;

				Intent intent = new Intent(Android.Provider.MediaStore.ActionImageCapture);
				// A fresh GUID in each name keeps captures from overwriting one another.
				myFileName = $"photo_{Guid.NewGuid()}.jpeg";
                myImage = new Java.IO.File(myDirectory, myFileName);
                intent.PutExtra(Android.Provider.MediaStore.ExtraOutput,
                        Android.Net.Uri.FromFile(myImage));
				(Context as Android.App.Activity).StartActivityForResult(intent, BXActivityBase.REQ_PHOTO);
			}
			else
			{
				UIConnectorBase.Me.ShowErrorMessage("No camera available on device.");
			}
		}

		public void OnPhotoResult()
		{
			// Scales the photo to the view's current size without filtering. The original is
			// recycled only when scaling produced a new bitmap, since CreateScaledBitmap can
			// return the same instance when the size already matches.
			var bitmap = BitmapFactory.DecodeFile(myImage.AbsolutePath);
			var scaled = Bitmap.CreateScaledBitmap(bitmap, Width, Height, false);
			if (scaled != bitmap)
				bitmap.Recycle();
			var dr = new BitmapDrawable(scaled);
			SetBackgroundDrawable(dr);

			myIsClear = false;
			SetCompoundDrawablesWithIntrinsicBounds(null, null, myClearButton, null);
		}

        bool IsCameraAvailable()
        {
            if (Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCamera))
                return true;
			else 
                return false;
        }

        void CreateDirectoryForPictures()
		{
			myDirectory = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(
                   Android.OS.Environment.DirectoryPictures), PHOTO_DIR);
			if (!myDirectory.Exists())
			{
				myDirectory.Mkdirs();
			}
		}

		#endregion

		#region ICustomControlField Members

		public string CustomFieldName
		{
			get { return ContentDescription; }
		}

		public object CustomValue
		{
			get
			{
				// Rebuilds FileData from the capture whenever one exists, and also when nothing is
				// stored. With neither, the result has an empty File and a generated name.
				if (myImage != null || myFile == null)
					GetValue();
				return myFile;
			}

			set
			{
				myFile = (FileData)value;
				// Clearing myImage makes the getter return this value instead of re-reading an
				// earlier capture.
				myImage = null;
				// A null value or one with an empty File leaves the current background and icon
				// unchanged.
				if (myFile != null && !string.IsNullOrEmpty(myFile.File))
				{
					SetBackgroundDrawable(new BitmapDrawable(Utility.ToBitmap(myFile.File)));
					myIsClear = false;
					SetCompoundDrawablesWithIntrinsicBounds(null, null, myClearButton, null);
				}
			}
		}

		void GetValue()
		{
			myFile = new FileData();
			// Reuses the capture's file name when there is one; otherwise it makes a new
			// GUID-based name.
			myFile.FileName = myFileName != null && myFileName != "" ? myFileName : $"photo_{Guid.NewGuid()}.jpeg";
			myFile.File = myImage != null ? Utility.ToBase64String(BitmapFactory.DecodeFile(myImage.AbsolutePath)) : string.Empty;
		}

        public bool IsCustomControl { get ; set ; }
        #endregion
    }
}
