/*
 * Non-focusable field that shows a picked date or time instead of accepting typing. A tap opens a
 * date or time picker, and the result returns through SetDateFromDatePicker or
 * SetTimeFromTimePicker. These store the raw value, show its formatted text and raise the
 * "_value_changed" custom event. A tap at the right edge while a value is set clears it. SetValue
 * and Clear keep the raw value and CustomValue in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BxServiceCommon.Data;
using Types = BXMobileClientFramework.Types;
using Resource = BXMobileClientFramework.Resource;
using BXMobileClientFramework.Interfaces;

namespace BXMobileClientFramework.Widgets {
	public class BXItemSelector : EditText, ICustomControlEvent, ICustomControlField, ICustomDatePickerParent, ICustomTimePickerParent {
		private Drawable myImgClearButton;
		private Drawable myCFLButton;
		private Types myValueType;

		public EventHandler ClearClick;

		protected const string EVENTSUFFIX_CHANGED = "_value_changed";

		#region public properties

		/// <summary>
		/// Holds the raw DateTime or TimeSpan; null means empty and disables the clear zone.
		/// </summary>
		private object myValue { get; set; }

		private BXActivityBase ParentBXActivity {
			get {
				return (BXActivityBase)Context;
			}
		}

		public Types ValueType {
			get { return myValueType; }
			set {
				myValueType = value;
				SetupInputType();
			}
		}

		public bool AllowDelete { get; set; }
		#endregion

		#region Constructor
		public BXItemSelector(Context context)
			: base(context) {
			Init();
		}

		public BXItemSelector(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle) {
			Init();
		}

		public BXItemSelector(Context context, IAttributeSet attrs)
			: base(context, attrs) {
			Init();
		}

		public BXItemSelector(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer) {
			Init();
		}

		private void Init() {
			this.SetBackgroundResource(Resource.Drawable.itemselector_background);
			this.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
			// Not focusable, so no keyboard opens; all interaction goes through the Touch handler.
			Focusable = false;
			this.SetSingleLine();
			AllowDelete = true;

			#region Setup Images
			myImgClearButton = this.Resources.GetDrawable(Resource.Drawable.icon_cancel);
			myImgClearButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
			#endregion

			Touch += new EventHandler<View.TouchEventArgs>(BXItemSelector_Touch);
		}

		/// <summary>
		/// Date gets a calendar icon and Time a clock; any other type keeps the previous icon,
		/// which is null at first.
		/// </summary>
		private void SetupInputType() {
			if (myValueType == Types.Date) {
				myCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_calendar);
				myCFLButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
			}
			if (myValueType == Types.Time) {
				myCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_clock);
				myCFLButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
			}

			SetButtons();
		}

		#endregion

		/// <summary>
		/// Check whether the X buttons was pressed or not
		/// </summary>
		private void BXItemSelector_Touch(object sender, View.TouchEventArgs e) {
			if (e.Event.Action == MotionEventActions.Up) {
				// Cancel clicked, show defaults
				if (myValue != null && AllowDelete && e.Event.GetX() > this.Width - this.PaddingRight - myImgClearButton.Bounds.Right) {
					Clear();
					if (ClearClick != null) {
						ClearClick(this, new EventArgs());
					}
					Pressed = false;
					e.Handled = true;
					return;
				}
				// DatePicker or TimePicker
				if (myValueType == Types.Date && IsCustomControl) {
					UIConnectorBase.Me.NewDatePickerDialog("Tag01", this, DateTime.Now);
				}
				if (myValueType == Types.Time && IsCustomControl) {
					UIConnectorBase.Me.NewTimePickerDialog("Tag01", this, DateTime.Now.TimeOfDay);
				}
			}
			e.Handled = false;
		}

		/// <summary>
		/// Sets a value to the control, for Date and Time formatted string
		/// </summary>
		public void SetValue(object value, string formattedValue) {
			// The chained assignment sets CustomValue first, then myValue, to the same object.
			myValue = CustomValue = value;
			Text = formattedValue;
			SetButtons();
		}

		/// <summary>
		/// Gets the currently set value of type T
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public T GetValueAs<T>() {
			// An unboxing cast, so T must match the stored type exactly: after a date pick
			// GetValueAs<DateTime>() works and GetValueAs<TimeSpan>() throws. A value-type T on an
			// empty field also throws.
			return (T)myValue;
		}

		/// <summary>
		/// Sets the text + value and shows defaults. Values are all cleared
		/// </summary>
		public void Clear() {
			Text = "";
			myValue = CustomValue = null;
			SetButtons();
		}

		/// <summary>
		/// Shows the picker icon on the right side
		/// </summary>
		private void SetButtons() {
			// Only the right slot changes, to the picker icon; the other slots are kept.
			Drawable[] buttons = this.GetCompoundDrawables();
			buttons[2] = myCFLButton;
			SetCompoundDrawables(buttons[0], buttons[1], buttons[2], buttons[3]);
		}

		#region ICustomEvent Members

		public CustomEventHandlerDelegate CustomEventHandler {
			get;
			set;
		}

		public List<string> ListCustomEvents() {
			List<string> result = new List<string>();
			result.Add(this.ContentDescription + EVENTSUFFIX_CHANGED);
			return result;
		}

		#endregion

		#region ICustomControlField Members

		public void CustomClick() {
			RequestFocus();
		}

		public string CustomFieldName {
			get { return this.ContentDescription; }
		}

		public object CustomValue { get; set; }

		public bool IsCustomControl { get; set; }
		#endregion

		#region Values from Datepicker

		/// <summary>
		/// The value is stored and shown before the custom event fires, so the handler sees the new
		/// value.
		/// </summary>
		public void SetDateFromDatePicker(DateTime date) {
			SetValue(date, Utility.ToUIString(date));
			if (CustomEventHandler != null)
				CustomEventHandler(this, ContentDescription + EVENTSUFFIX_CHANGED, ParentBXActivity, null);
		}

		public void SetTimeFromTimePicker(TimeSpan time) {
			SetValue(time, Utility.ToUIString(time));
			if (CustomEventHandler != null)
				CustomEventHandler(this, ContentDescription + EVENTSUFFIX_CHANGED, ParentBXActivity, null);
		}

		#endregion
	}
}
