/*
 * A time picker dialog that reports the chosen hour and minute back to the screen that opened it.
 * Show stores the starting time together with either an ITimePickerParent and a field id, or an
 * ICustomTimePickerParent. OnCreateDialog builds the picker from those values. OK builds a
 * TimeSpan with zero seconds and passes it to whichever parent is set; Cancel only dismisses.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using BXMobileClientFramework.Widgets;
using BXMobileClientFramework.Interfaces;
using Java.Lang;
using System.Globalization;

namespace BXMobileClientFramework.Dialogs
{
    public class TimePickerDialog : DialogFragment , IDisposable
   {
        protected FragmentManager FragmentManager { get; set; }
        protected global::Android.Widget.TimePicker TimePicker { get; set; }
        protected TimeSpan Time { get; set; }
        protected string Id { get; set; }
        public ITimePickerParent ParentScreen { get; set; }
        public ICustomTimePickerParent CustomParentScreen { get; set; }
        
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new AlertDialog.Builder(this.Activity);

            try
            {
                View view = this.Activity.LayoutInflater.Inflate(Resource.Layout.Dialog_TimePicker, null);
                builder.SetView(view);

                TimePicker = view.FindViewById<global::Android.Widget.TimePicker>(Resource.Id.TimePicker);
                // Uses 24-hour mode when the UI culture's short time pattern contains H: HH:mm
                // gives 24-hour, while h:mm tt gives AM/PM.
                TimePicker.SetIs24HourView(new Java.Lang.Boolean(CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern.Contains("H")));
                string r = "";
                try
                {
                    // TimeSpan.Hours is only the hours component, so a time of 1.02:30 starts the
                    // picker at 02:30.
                    TimePicker.CurrentHour = new Integer(Time.Hours);
                    TimePicker.CurrentMinute = new Integer(Time.Minutes);
                }
                catch (System.Exception ex)
                {
                    // The dialog is still built after a failure here; the exception text goes to
                    // debug output, and an empty line is written otherwise.
                    r = ex.ToString();
                } System.Diagnostics.Debug.WriteLine(r);

                BXButton OKButton = view.FindViewById<BXButton>(Resource.Id.ButtonOK);
                OKButton.Click += OKButton_Click;
                BXButton CancelButton = view.FindViewById<BXButton>(Resource.Id.ButtonCancel);
                CancelButton.Click += CancelButton_Click;

                Dialog dialog = builder.Create();
                dialog.Window.RequestFeature(WindowFeatures.NoTitle);
                return dialog;
            }
            catch (System.Exception)
            {
                // Any other failure while building returns null instead of a dialog.
                return null;
            }
        }

      private void OKButton_Click(object sender, EventArgs e)
      {
            // Only the parent set by the matching Show overload is notified, and the id tells an
            // ITimePickerParent which field the time belongs to. With neither parent set, OK
            // leaves the dialog open.
            if (ParentScreen != null)
            {
                ParentScreen.SetTimeFromTimePicker(Id, new TimeSpan((int)(TimePicker.CurrentHour), (int)(TimePicker.CurrentMinute), 0));
                Dismiss();
            }
            if (CustomParentScreen != null)
            {
                CustomParentScreen.SetTimeFromTimePicker(new TimeSpan((int)(TimePicker.CurrentHour), (int)(TimePicker.CurrentMinute), 0));
                Dismiss();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Dismiss();
        }

        public void Show(FragmentManager manager, string tag, ITimePickerParent parentScreen, TimeSpan time, string id)
        {
            ParentScreen = parentScreen;
            Time = time;
            Id = id;
            base.Show(manager, tag);
        }

        public void Show(FragmentManager manager, string tag, ICustomTimePickerParent parentScreen, TimeSpan time)
        {
            CustomParentScreen = parentScreen;
            Time = time;
            base.Show(manager, tag);
        }
    }
}
