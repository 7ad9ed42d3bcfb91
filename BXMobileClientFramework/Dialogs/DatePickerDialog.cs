/*
 * Shows a date picker inside an alert dialog and reports the chosen date back to whichever parent
 * was supplied. One of the two Show overloads must be called first. It stores the parent, the
 * starting date and, for the identified variant, the id, which OnCreateDialog and the OK handler
 * read later. OK passes only the date part of the picker value, so any time of day is dropped,
 * while Cancel just closes the dialog.
 */
using System;
using Android;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BXMobileClientFramework.Interfaces;
using BXMobileClientFramework.Widgets;

namespace BXMobileClientFramework.Dialogs
{
	public class DatePickerDialog : DialogFragment
	{
		protected FragmentManager FragmentManager { get; set; }
		protected DatePicker DatePicker { get; set; }
		public IDatePickerParent ParentScreen { get; set; }
		public ICustomDatePickerParent CustomParentScreen { get; set; }
		protected DateTime Date { get; set; }
		protected string Id { get; set; }

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			AlertDialog.Builder alertDialog = new AlertDialog.Builder(Activity);
			View view = Activity.LayoutInflater.Inflate(Resource.Layout.Dialog_DatePicker, null);
			alertDialog.SetView(view);
			DatePicker = view.FindViewById<DatePicker>(Resource.Id.DatePicker);
            DatePicker.CalendarViewShown = false;
                        
            // Date must already hold the value stored by Show, because base.Show is what leads to
            // this method being called.
            DatePicker.DateTime = Date;

			BXButton btnOK = view.FindViewById<BXButton>(Resource.Id.ButtonOK);
			btnOK.Click += OKButton_Click;

			BXButton btnCancel = view.FindViewById<BXButton>(Resource.Id.ButtonCancel);
			btnCancel.Click += CancelButton_Click;

			Dialog dlg = alertDialog.Create();
			dlg.Window.RequestFeature(WindowFeatures.NoTitle);
			return dlg;
		}

		void OKButton_Click(object sender, EventArgs e)
		{
			if (ParentScreen != null)
			{
				// Id is handed back unchanged so the parent can match the result to the request it
				// made through Show.
				ParentScreen.SetDateFromDatePicker(Id, DatePicker.DateTime.Date);
				this.Dismiss();
			}
			// Checked separately from ParentScreen, so whichever parent the chosen Show overload
			// stored is the one notified.
			if (CustomParentScreen != null)
			{
				CustomParentScreen.SetDateFromDatePicker(DatePicker.DateTime.Date);
				this.Dismiss();
			}
		}

		void CancelButton_Click(object sender, EventArgs e)
		{
			this.Dismiss();
		}

		public void Show(FragmentManager manager, string tag, IDatePickerParent parentScreen, DateTime dateTime, string id)
		{
			this.ParentScreen = parentScreen;
			this.Date = dateTime;
			this.Id = id;
			base.Show(manager, tag);
		}
		public void Show(FragmentManager manager, string tag, ICustomDatePickerParent parentScreen, DateTime dateTime)
		{
			this.CustomParentScreen = parentScreen;
			this.Date = dateTime;
			base.Show(manager, tag);
		}
	}
}
