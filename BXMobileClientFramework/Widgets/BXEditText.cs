/*
 * Single-line Android input that formats and parses its text by value type (plain text, decimals
 * or integers) and draws tap zones as compound drawables. The left zone is an arrow that opens a
 * map, mail, dialer or web screen for the text. The right zone is a clear button while text is
 * present and the field is enabled, and otherwise an optional picker that fills the field from
 * location or contacts. Any text change marks the field for validation, which runs on focus loss,
 * on Search, Done or Next, and after clearing. Validation goes first through an optional custom
 * event handler that may run it at once or later through a callback. Picker results return through
 * ShowInformation after the topmost activity has been told which field to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.App;
using BxServiceCommon.Data;
using Android.Locations;
using Android.OS;

namespace BXMobileClientFramework.Widgets {
	public class BXEditText : EditText, ICustomControlEvent, ICustomControlField {
		private Drawable myImgClearButton;
		private Drawable myImgCFLButton;
		private Drawable myImgArrowButton;
		/// <summary>
		/// myIsClearVisible is recomputed by SetButtons on every text change, so a value written
		/// through IsClearVisible only lasts until the next SetButtons call.
		/// </summary>
		private bool myIsCFLEnabled, myIsClearVisible;
		private Types myValueType;
		private bool myIsValidateNeeded;
		private DisplayTypes myDisplayType;

		private const int NOTIFICATION_ID = 111;

		protected const string EVENTSUFFIX_VALIDATE = "_validate";
		protected const string EVENTSUFFIX_VALIDATEAFTER = "_validate_after";

		/// <summary>
		/// A direct cast, so hosting the control in a context that is not a BXActivityBase throws
		/// InvalidCastException on first use.
		/// </summary>
		private BXActivityBase ParentBXActivity {
			get {
				return (BXActivityBase)Context;
			}
		}

		public bool IsValidateNeeded {
			get { return myIsValidateNeeded; }
			set { myIsValidateNeeded = value; }
		}

		public bool IsClearVisible {
			get { return myIsClearVisible; }
			set { myIsClearVisible = value; }
		}

		/// <summary>
		/// The new type is stored before the keyboard is reconfigured, so an unsupported type keeps
		/// the stored value even though the reconfiguration throws.
		/// </summary>
		public Types ValueType {
			get { return myValueType; }
			set {
				myValueType = value;
				SetupEditTextForInputType();
			}
		}

		public bool IsCFLEnabled {
			get { return myIsCFLEnabled; }
			set {
				myIsCFLEnabled = value;
				SetButtons();
			}
		}

		public DisplayTypes DisplayType {
			get { return myDisplayType; }
			set {
				myDisplayType = value;
				SetButtons();
			}
		}

		/// <summary>
		/// Re-running SetButtons here hides the clear button when the field is disabled, because
		/// clear visibility requires Enabled.
		/// </summary>
		public override bool Enabled {
			get {
				return base.Enabled;
			}
			set {
				base.Enabled = value;
				SetButtons();
			}
		}

		public event EventHandler CFLClicked;

		public event EventHandler YellowArrowClicked;

		public event EventHandler Validate;

		#region Constructor
		public BXEditText(Context context)
			: base(context) {
			Init();
		}

		public BXEditText(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle) {
			Init();
		}

		public BXEditText(Context context, IAttributeSet attrs)
			: base(context, attrs) {
			Init();
		}

		public BXEditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer) {
			Init();
		}

		private void Init() {
			this.SetBackgroundResource(Resource.Drawable.text_background);
			this.SetTextAppearance(this.Context, 16973892);
			this.SetTextSize(Android.Util.ComplexUnitType.Sp, 18);
			this.SetSingleLine();
			this.SetSelectAllOnFocus(true);
			myValueType = Types.String;
			myDisplayType = DisplayTypes.None;

			#region Setup Images
			// Each icon is sized to a LineHeight square so it lines up with the single text line;
			// SetCompoundDrawables draws using these bounds, and the touch zones in OnTouchEvent
			// use the same widths.
			myImgClearButton = this.Resources.GetDrawable(Resource.Drawable.icon_cancel);
			myImgClearButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
			myImgArrowButton = this.Resources.GetDrawable(Resource.Drawable.icon_arrowyellow);
			myImgArrowButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
			myImgCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_picker);
			myImgCFLButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
			#endregion

			// Wiring the private handlers to the public CFLClicked and YellowArrowClicked events
			// keeps those events non-null when OnTouchEvent raises them without a check.
			TextChanged += new EventHandler<TextChangedEventArgs>(BXEditText_TextChanged);
			FocusChange += new EventHandler<View.FocusChangeEventArgs>(BXEditText_FocusChange);
			EditorAction += new EventHandler<TextView.EditorActionEventArgs>(BXEditText_EditorAction);
			CFLClicked += new EventHandler(CFLButton_Clicked);
			YellowArrowClicked += new EventHandler(YellowArrow_Clicked);
			UoM = "";
			UoMAlignment = BXMobileClientFramework.UoMAlignment.None;
			// Called last so the first drawables match the defaults: no display type, no text and
			// the picker disabled.
			SetButtons();
		}
		#endregion

		#region Events
		private void YellowArrow_Clicked(object sender, EventArgs e) {
			if (Text.Length > 0) {
				switch (myDisplayType) {
					case DisplayTypes.None:
						break;
					case DisplayTypes.Address:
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
						if (!Text.StartsWith("http://") && !Text.StartsWith("https://"))
							SetText(Text.Insert(0, "http://"), TextView.BufferType.Normal);
						UIConnectorBase.Me.NewWebScreen(Text);
						break;
				}
			}
		}

		/// <summary>
		/// Registers this field on the topmost activity, under EditTextForLocation for location
		/// types and EditText for contacts, so the result can be routed back to it. LinkToWeb and
		/// None fall through with no action.
		/// </summary>
		private void CFLButton_Clicked(object sender, EventArgs e) {
			switch (myDisplayType) {
				case DisplayTypes.None:
					break;
				case DisplayTypes.Address:
				case DisplayTypes.GPSCoordinate:
					(UIConnectorBase.Me.TopMostActivity as BXActivityBase).EditTextForLocation = this;
					GetDeviceCoordinates();
					break;
				case DisplayTypes.Email:
					(UIConnectorBase.Me.TopMostActivity as BXActivityBase).EditText = this;
					UIConnectorBase.Me.NewEmailContactsScreen();
					break;
				case DisplayTypes.Telephone:
					(UIConnectorBase.Me.TopMostActivity as BXActivityBase).EditText = this;
					UIConnectorBase.Me.NewContactsScreen();
					break;
			}
		}

		/// <summary>
		/// Shows an indeterminate progress indicator that ShowInformation hides again for
		/// REQ_LOCATION. Takes the first enabled provider with no accuracy requirement and asks for
		/// a single fix, delivered to the topmost activity as the listener.
		/// </summary>
		private void GetDeviceCoordinates() {
			UIConnectorBase.Me.TopMostActivity.SetProgressBarIndeterminate(true);
			UIConnectorBase.Me.TopMostActivity.SetProgressBarIndeterminateVisibility(true);

			LocationManager locationManager = Context.GetSystemService("location") as LocationManager;

			string towers;
			IList<string> acceptableLocationProviders = locationManager.GetProviders(new Criteria { Accuracy = Accuracy.NoRequirement }, true);
			if (acceptableLocationProviders.Any()) {
				towers = acceptableLocationProviders.First();
				locationManager.RequestSingleUpdate(towers, (BXActivityBase)UIConnectorBase.Me.TopMostActivity, null);
			}
			else
				UIConnectorBase.Me.ShowWarningMessage("No location provider turned on or available on device.");
		}

		private string GetGeoLocation(Location location) {
			Geocoder geocoder = new Geocoder(Context);
			IList<Android.Locations.Address> possibleAddresses;
			try {
				possibleAddresses = geocoder.GetFromLocation(location.Latitude, location.Longitude, 5);
			}
			catch (Java.IO.IOException ex) {
				UIConnectorBase.Me.HandleException(ex);
				return string.Empty;
			}

			Android.Locations.Address address = possibleAddresses.FirstOrDefault();
			if (address != null) {
				StringBuilder deviceAddress = new StringBuilder();
				for (int i = 0; i <= address.MaxAddressLineIndex; i++)
					deviceAddress.Append(i > 0 ? ", " : "").Append(address.GetAddressLine(i));
				return deviceAddress.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Email and phone results replace the text with info.ToString(). A location becomes
		/// "lat,long" for GPSCoordinate, for example 47.5 and 19.04 give "47.5,19.04", or a
		/// reverse-geocoded address for Address. The progress indicator is hidden in both location
		/// cases.
		/// </summary>
		public void ShowInformation(int reqCode, object info) {
			switch (reqCode) {
				case BXActivityBase.REQ_EMAIL:
					Text = info.ToString();
					break;
				case BXActivityBase.REQ_PHONENUMBER:
					Text = info.ToString();
					break;
				case BXActivityBase.REQ_LOCATION:
					if (DisplayType == DisplayTypes.GPSCoordinate)
						Text = (info as Location).Latitude + "," + (info as Location).Longitude;
					if (DisplayType == DisplayTypes.Address) {
						Text = GetGeoLocation(info as Location);
					}
					UIConnectorBase.Me.TopMostActivity.SetProgressBarIndeterminate(false);
					UIConnectorBase.Me.TopMostActivity.SetProgressBarIndeterminateVisibility(false);
					break;
			}
		}

		// Perform the validation on SEARCH, DONE or NEXT event
		private void BXEditText_EditorAction(object sender, TextView.EditorActionEventArgs e) {
			// Only Done is consumed and forwarded to the activity; Search and Next stay unhandled,
			// so the default behaviour, such as moving focus on Next, still happens after
			// validation.
			if ((e.ActionId == ImeAction.Search || e.ActionId == ImeAction.Done) || e.ActionId == ImeAction.Next)
				PerformValidateIfNeeded();
			if (e.ActionId == ImeAction.Done) {
				ParentBXActivity.OnDonePressedOnKeyboard();
				e.Handled = true;
			}
			else
				e.Handled = false;
		}

		// Perform the validation on OnFocusChange event
		private void BXEditText_FocusChange(object sender, View.FocusChangeEventArgs e) {
			// On gaining focus, the field and its Id are recorded so the activity can restore
			// focus on reactivation. On losing focus the record is cleared and pending validation
			// runs.
			if (e.HasFocus) {
				ParentBXActivity.LastFocusedEditText = this;
				ParentBXActivity.FocusOnReActivate = Id;
			}
			else {
				ParentBXActivity.LastFocusedEditText = null;
				PerformValidateIfNeeded();
			}
		}

		// Check whether an ImageButton (the arrow or the X) was clicked or not
		public override bool OnTouchEvent(MotionEvent e) {
			try {
				bool clicked = false;
				// Only finger-up counts. The left zone is x < PaddingLeft + icon width. The right
				// zone is x > Width - PaddingRight - icon width; for example, with width 400,
				// right padding 10 and line height 30, taps past x 360 count. The picker and clear
				// checks share that zone and exclude each other through IsClearVisible.
				if (e.Action == MotionEventActions.Up) {
					if (e.GetX() < this.PaddingLeft + myImgArrowButton.Bounds.Right) {
						YellowArrowClicked(this, new EventArgs());
						clicked = true;
					}
					if (IsCFLEnabled && !IsClearVisible && e.GetX() > this.Width - this.PaddingRight - myImgCFLButton.Bounds.Right) {
						CFLClicked(this, new EventArgs());
						clicked = true;
					}
					if (IsClearVisible && e.GetX() > this.Width - this.PaddingRight - myImgClearButton.Bounds.Right) {
						// Setting empty text raises TextChanged, which marks validation as needed
						// and hides the clear button before validation runs.
						Text = "";
						PerformValidateIfNeeded();
						clicked = true;
					}
				}
			}
			catch (Exception ex) {
				UIConnectorBase.Me.HandleException(ex);
			}
			// Always delegates to the base class, even after a zone hit or a reported exception,
			// so cursor and focus handling continue.
			return base.OnTouchEvent(e);
		}

		/// <summary>
		/// This also fires for programmatic changes, including the reformatting done by the ValueAs
		/// setters during validation.
		/// </summary>
		private void BXEditText_TextChanged(object sender, TextChangedEventArgs e) {
			IsValidateNeeded = true;
			SetButtons();
		}

		public void SetDisplayType(DisplayTypes dt, string value) {
			DisplayType = dt;
			ValueType = Types.String;
			// Text is set last, so the SetButtons call triggered by TextChanged sees the new
			// display type.
			Text = value;
		}

		/// <summary>
		/// Runs on every SetButtons call, so on each text change it reloads the picker icon and
		/// resets InputType. For any type other than None this overrides the numeric InputType
		/// chosen for the value type. LinkToWeb has no picker icon, and None keeps the previous
		/// one.
		/// </summary>
		private void SetButtonIcon() {
			switch (myDisplayType) {
				case DisplayTypes.None:
					break;
				case DisplayTypes.GPSCoordinate:
					myImgCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_location);
					this.InputType = InputTypes.ClassText;
					break;
				case DisplayTypes.Address:
					myImgCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_location);
					this.InputType = InputTypes.ClassText | InputTypes.TextVariationPostalAddress;
					break;
				case DisplayTypes.Email:
					myImgCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_email);
					this.InputType = InputTypes.ClassText | InputTypes.TextVariationWebEmailAddress;
					break;
				case DisplayTypes.LinkToWeb:
					myImgCFLButton = null;
					this.InputType = InputTypes.ClassText | InputTypes.TextVariationUri;
					break;
				case DisplayTypes.Telephone:
					myImgCFLButton = this.Resources.GetDrawable(Resource.Drawable.icon_telephone);
					this.InputType = InputTypes.ClassPhone;
					break;
				default:
					break;
			}
			if (myImgCFLButton != null)
				myImgCFLButton.SetBounds(0, 0, this.LineHeight, this.LineHeight);
		}

		private void SetButtons() {
			SetButtonIcon();

			// In the branch below this is false, so the left slot is always cleared there; the
			// arrow shows only while text is present and the field is enabled. Slots 1 and 3, top
			// and bottom, are kept as found.
			myIsClearVisible = !string.IsNullOrEmpty(Text) && Enabled;

			if (!myIsClearVisible) {
				Drawable[] buttons = this.GetCompoundDrawables();
				buttons[0] = (myDisplayType != DisplayTypes.None && myIsClearVisible) ? myImgArrowButton : null;
				buttons[2] = myIsCFLEnabled ? myImgCFLButton : null;
				SetCompoundDrawables(buttons[0], buttons[1], buttons[2], buttons[3]);
			}
			else {
				Drawable[] buttons = this.GetCompoundDrawables();
				buttons[0] = (myDisplayType != DisplayTypes.None && myIsClearVisible) ? myImgArrowButton : null;
				buttons[2] = myImgClearButton;
				SetCompoundDrawables(buttons[0], buttons[1], buttons[2], buttons[3]);
			}


		}

		/// <summary>
		/// Text types leave the keyboard alone. Numeric types are right-aligned, limited to
		/// Utility.AndroidNumericDigits, and given a signed number keyboard, decimal for all except
		/// Integer. Image, and any type without its own case here, throws.
		/// </summary>
		private void SetupEditTextForInputType() {
			switch (myValueType) {
				case Types.String:
				case Types.FileName:
				case Types.Folder:
					break;
				case Types.Value:
					this.Gravity = GravityFlags.Right;
					this.KeyListener = DigitsKeyListener.GetInstance(Utility.AndroidNumericDigits);
					this.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
					break;
				case Types.Measurement:
					this.Gravity = GravityFlags.Right;
					this.KeyListener = DigitsKeyListener.GetInstance(Utility.AndroidNumericDigits);
					this.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
					break;
				case Types.Quantity:
					this.Gravity = GravityFlags.Right;
					this.KeyListener = DigitsKeyListener.GetInstance(Utility.AndroidNumericDigits);
					this.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
					break;
				case Types.Percent:
					this.Gravity = GravityFlags.Right;
					this.KeyListener = DigitsKeyListener.GetInstance(Utility.AndroidNumericDigits);
					this.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
					break;
				case Types.Price:
					this.Gravity = GravityFlags.Right;
					this.KeyListener = DigitsKeyListener.GetInstance(Utility.AndroidNumericDigits);
					this.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
					break;
				case Types.Integer:
					this.Gravity = GravityFlags.Right;
					this.KeyListener = DigitsKeyListener.GetInstance(Utility.AndroidNumericDigits);
					this.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
					break;
				case Types.Image:
				default:
					throw new Exception("Not supported ValueType: " + ValueType.ToString());
			}

		}

		/// <summary>
		/// With a handler and pending validation, "&lt;ContentDescription&gt;_validate" is raised
		/// with a callback that runs ValidateInner. A true result runs it now; false leaves it to
		/// the callback. Otherwise ValidateInner runs directly, and it still raises _validate_after
		/// when a handler exists.
		/// </summary>
		public void PerformValidateIfNeeded() {
			if (CustomEventHandler != null && IsValidateNeeded) {
				if (CustomEventHandler(this, ContentDescription + EVENTSUFFIX_VALIDATE, ParentBXActivity, delegate() { ValidateInner(); }))
					ValidateInner();
			}
			else
				ValidateInner();
		}

		/// <summary>
		/// Reassigning a parsed value through its own setter rewrites the text in the format from
		/// Utility.ToUIString, normalising what the user typed.
		/// </summary>
		private void ValidateInner() {
			if (IsValidateNeeded) {
				switch (ValueType) {
					case Types.String:
					case Types.FileName:
					case Types.Folder:
						break;
					case Types.Date:
						break;
					case Types.Time:
						break;
					case Types.Value:
					case Types.Measurement:
					case Types.Quantity:
					case Types.Percent:
					case Types.Price:
						ValueAsDecimal = ValueAsDecimal; //calls set method
						break;
					case Types.Integer:
						ValueAsInt = ValueAsInt;
						break;
					case Types.Boolean:
						break;
					case Types.Image:
						break;
				}
				// The flag is cleared after the reformat because the setter's TextChanged sets it
				// back to true; clearing it earlier would leave validation pending.
				IsValidateNeeded = false;

				if (Validate != null)
					Validate(this, new EventArgs());
			}
			if (CustomEventHandler != null)
				CustomEventHandler(this, ContentDescription + EVENTSUFFIX_VALIDATEAFTER, ParentBXActivity, null);
		}

		#endregion

		#region ValueAs... properties

		public UoMAlignment UoMAlignment { get; set; }

		public string UoM { get; set; }

		public decimal? ValueAsDecimal {
			get {
				decimal? result;
				// Before parsing, '.' is turned into the local separator, using the field's type,
				// unit and unit alignment.
				Utility.DecimalParseable(ReplaceDecimalSeparatorIfNeeded(this.Text), ValueType, UoM, UoMAlignment, out result);
				return result;
			}
			set {
				string uiString = Utility.ToUIString(value, ValueType, UoMAlignment, UoM);
				this.Text = ReplaceDecimalSeparatorIfNeeded(uiString);
			}
		}

		/// <summary>
		/// Only when the permitted digits lack '.', so the text matches the keys the
		/// DigitsKeyListener accepts. For example, with DecimalSeparator "," the text "12.5"
		/// becomes "12,5". Null passes through unchanged.
		/// </summary>
		private string ReplaceDecimalSeparatorIfNeeded(string text) {
			if (text != null && text.Contains(".") && !Utility.AndroidNumericDigits.Contains(".")) {
				return text.Replace(".", Utility.DecimalSeparator);
			}
			else
				return text;
		}

		public int? ValueAsInt {
			get {
				int? result;
				// Unlike ValueAsDecimal, the text is parsed as is, with no separator replacement.
				Utility.IntegerParseable(Text, UoM, UoMAlignment, out result);
				return result;
			}
			set {
				this.Text = Utility.ToUIString(value, ValueType, UoMAlignment, UoM);
			}
		}
		#endregion

		#region ICustomEvent Members

		public CustomEventHandlerDelegate CustomEventHandler {
			get;
			set;
		}

		/// <summary>
		/// Names are ContentDescription plus suffix; a field described "amount" lists
		/// "amount_validate" and "amount_validate_after".
		/// </summary>
		public List<string> ListCustomEvents() {
			List<string> result = new List<string>();
			result.Add(this.ContentDescription + EVENTSUFFIX_VALIDATE);
			result.Add(this.ContentDescription + EVENTSUFFIX_VALIDATEAFTER);
			return result;
		}

		#endregion

		#region ICustomControlField Members

		public string CustomFieldName {
			get { return this.ContentDescription; }
		}

		public object CustomValue {
			get {
				return Value;
			}
			set {
				Value = value;
			}
		}

		private object Value {
			get {
				switch (ValueType) {
					case Types.String:
					case Types.FileName:
					case Types.Folder:
						return Text;
					case Types.Value:
					case Types.Measurement:
					case Types.Quantity:
					case Types.Percent:
					case Types.Price:
						return ValueAsDecimal;
					case Types.Integer:
						return ValueAsInt;
					default:
						throw new Exception("Invalid value type for customization.");
				}
			}
			// Text types call ToString on the value, so it must be non-null. Numeric types unbox,
			// so the value must be a boxed decimal or int matching the type, or null; a boxed int
			// for a decimal type throws InvalidCastException.
			set {
				switch (ValueType) {
					case Types.String:
					case Types.FileName:
					case Types.Folder:
						Text = value.ToString();
						break;
					case Types.Value:
					case Types.Measurement:
					case Types.Quantity:
					case Types.Percent:
					case Types.Price:
						ValueAsDecimal = (decimal?)value;
						break;
					case Types.Integer:
						ValueAsInt = (int?)value;
						break;
					default:
						throw new Exception("Invalid value type for customization.");
				}
			}
		}

		public void CustomClick() {
			RequestFocus();
		}

		public bool IsCustomControl { get; set; }
		#endregion
	}
}
