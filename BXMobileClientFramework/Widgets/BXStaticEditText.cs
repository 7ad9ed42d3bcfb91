/*
 * Read-only single-line text field. When IsCFLEnabled is set it shows a yellow arrow on the left,
 * and a tap on the field opens a map, email, dialer or web screen with the field text, chosen by
 * DisplayType. Setting CustomValue replaces the text and reports a value-changed event, named from
 * ContentDescription, to the host activity through CustomEventHandler. That report needs the
 * context to be a BXActivityBase.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;
using BxServiceCommon.Data;
using BXMobileClientFramework.Interfaces;

namespace BXMobileClientFramework.Widgets
{
    public class BXStaticEditText : EditText, ICustomControlEvent, ICustomControlField
    {			
		#region Members

        Drawable myImgArrowButton;
        DisplayTypes myDisplayType;
        bool myIsCFLEnabled;

		#endregion

		#region Props

		private BXActivityBase ParentBXActivity
		{
			get
			{
				return (BXActivityBase)Context;
			}
		}

        public DisplayTypes DisplayType
        {
            get { return myDisplayType; }
            set { myDisplayType = value; }
        }

        public bool IsCFLEnabled
        {
            get { return myIsCFLEnabled; }
            set
            {
                myIsCFLEnabled = value;
                SetButtons();
            }
        }

		#endregion

        #region events

        protected const string EVENTSUFFIX_CHANGED = "_value_changed";
		public event EventHandler YellowArrowClicked;

		#endregion

		#region Init

		public BXStaticEditText(Context context) : base(context)
        {
            Init();
        }

        public BXStaticEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init();
        }

        public BXStaticEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public BXStaticEditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

		void Init()
		{
			SetBackgroundResource(Resource.Drawable.static_text_background);
			SetTextAppearance(Context, 16973892);
			SetSingleLine();
			SetTextSize(Android.Util.ComplexUnitType.Dip, 18);
			// Not focusable, so the field cannot be typed into and its text changes only through
			// code.
			Focusable = false;
			FocusableInTouchMode = false;
			DisplayType = DisplayTypes.None;
			myImgArrowButton = Resources.GetDrawable(Resource.Drawable.icon_arrowyellow);
			// Sized to a square one text line high, using LineHeight after the text size has been
			// set above.
			myImgArrowButton.SetBounds(0, 0, LineHeight, LineHeight);
			SetButtons();
			Touch += BXStaticEditText_Touch;
            // Subscribing its own handler means YellowArrowClicked always has a listener when the
            // touch handler raises it.
            YellowArrowClicked += YellowArrow_Clicked;
        }
		#endregion

		#region Event Handler

		void BXStaticEditText_Touch(object sender, TouchEventArgs e)
		{
			// Any touch release anywhere on the field counts as an arrow tap, not only a release
			// on the icon.
			if (IsCFLEnabled && e.Event.Action == Android.Views.MotionEventActions.Up)
			{
				YellowArrowClicked.Invoke(this, new EventArgs());
			}
		}

		void YellowArrow_Clicked(object sender, EventArgs e)
		{
            // Empty text does nothing, whatever the display type.
            if (Text.Length > 0)
            {
				switch (DisplayType)
				{
					case DisplayTypes.None:
						break;
					case DisplayTypes.Address:
						// Builds a geo URI centred at 0,0 with the text as the search query, so an
						// address is looked up by name; GPS coordinates are instead appended
						// directly after geo:.
						UIConnectorBase.Me.NewGeoScreen("geo:0,0?q=" + Text);
						break;
					case DisplayTypes.GPSCoordinate:
						UIConnectorBase.Me.NewGeoScreen("geo:" + Text);
						break;
					case DisplayTypes.Email:
						UIConnectorBase.Me.NewEmailScreen(Text, "", "", null);
						break;
					case DisplayTypes.Telephone:
						UIConnectorBase.Me.NewPhoneDialerScreen(Text);
						break;
					case DisplayTypes.LinkToWeb:
						UIConnectorBase.Me.NewWebScreen(Text);
						break;
				}
            }
		}

		#endregion

		#region Helper

		private void SetButtons()
		{
			if (IsCFLEnabled)
			{
				Drawable[] imgs = GetCompoundDrawables();
				// Index 0 is the left drawable; the top, right and bottom drawables are kept as
				// they were.
				imgs[0] = myImgArrowButton;
				SetCompoundDrawables(imgs[0], imgs[1], imgs[2], imgs[3]);
			}
		}

		#endregion

		#region ICustomControlEvent Members

		public CustomEventHandlerDelegate CustomEventHandler { get; set; }

		public List<string> ListCustomEvents()
		{
			List<string> myEvents = new List<string>();

			// One event name per control: a description of "Status" gives "Status_value_changed".
			myEvents.Add(this.ContentDescription + EVENTSUFFIX_CHANGED);

			return myEvents;
		}

		public void CustomClick()
		{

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
				return Text;
			}

			set
			{
				// value must be non-null, since ToString is called on it.
				Text = value.ToString();
				// The changed event is raised only from this setter, not from typing, which the
				// field blocks.
				if (CustomEventHandler != null)
					CustomEventHandler(this, this.ContentDescription + EVENTSUFFIX_CHANGED, ParentBXActivity, null);
			}
		}

        public bool IsCustomControl { get ; set ; }
        #endregion
    }
}
