/*
 * Drives an Android activity for booking time against a production order resource. OnCreate
 * inflates the layout, binds and types the widgets, attaches handlers, then signals load to the
 * event object. User actions from the pickers, validation, Next, Cancel and Up are converted to
 * plain values and forwarded to ScreenEvents. The public Set, Hide and Disable methods let that
 * object push data back into the widgets. Job time is shown in hours but exchanged as whole
 * minutes, and a change to any date or time selector re-sends all four values for validation.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AppLogicBaseCustomization;
using AppLogicBaseInterfaces;
using BXMobileClientFramework;
using BXMobileClientFramework.Dialogs;
using BXMobileClientFramework.Interfaces;
using BXMobileClientFramework.Widgets;
using NorreRio;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using EldeLin;
using RalbeRix.Services;
using System;

namespace RalbeRix.Screens
{
    [Activity(Label = "", Theme = "@style/theme_default", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, Icon = "@drawable/icon")]
    public partial class BookHoursScreen : MWActivityBase, IBookHoursScreen, NorreRio.Screens.IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, ITimePickerParent, IDatePickerParent
    {
        /// <summary>
        /// Order matters: the content view must be set before FindViewById, ScreenEvents must exist
        /// before any handler can fire, and OnLoad comes last so the event object can fill
        /// already-bound widgets through the Set methods.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Screen_BookHours);

            ScreenEvents = AL.GetBookHoursEvents(this);

            TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);
            
            TextResource = FindViewById<TextView>(Resource.Id.TextResource);
            
            SelectorDateFrom = FindViewById<BXItemSelector>(Resource.Id.SelectorDateFrom);
            // With AllowDelete off, the user cannot clear a selector, and the handlers read
            // selectors through GetValueAs without a null check.
            SelectorDateFrom.ValueType = Types.Date;
            SelectorDateFrom.AllowDelete = false;

            SelectorDateTo = FindViewById<BXItemSelector>(Resource.Id.SelectorDateTo);
            SelectorDateTo.ValueType = Types.Date;
            SelectorDateTo.AllowDelete = false;

            SelectorTimeFrom = FindViewById<BXItemSelector>(Resource.Id.SelectorTimeFrom);
            SelectorTimeFrom.ValueType = Types.Time;
            SelectorTimeFrom.AllowDelete = false;

            SelectorTimeTo = FindViewById<BXItemSelector>(Resource.Id.SelectorTimeTo);
            SelectorTimeTo.ValueType = Types.Time;
            SelectorTimeTo.AllowDelete = false;
            
            TextJobTime = FindViewById<BXEditText>(Resource.Id.TextJobTime);
            // Job time is entered in hours with the hour abbreviation appended as its unit; the
            // handlers multiply it by 60 to get minutes.
            TextJobTime.ValueType = Types.Quantity;
            TextJobTime.UoM = GetText(Resource.String.HourAbbreviation);
            TextJobTime.UoMAlignment = UoMAlignment.PostFixWithSpace;
            
            TextThisDay = FindViewById<TextView>(Resource.Id.TextThisDay);
            
            TextTimePerResource = FindViewById<TextView>(Resource.Id.TextTimePerResource);
            
            TextResourcePerTime = FindViewById<TextView>(Resource.Id.TextResourcePerTime);

            LabelProductQty = FindViewById<TextView>(Resource.Id.LabelProductQty);
            
            TextProductQty = FindViewById<BXEditText>(Resource.Id.TextProductQty);
            TextProductQty.ValueType = Types.Quantity;
            
            LabelProductPlannedQty = FindViewById<TextView>(Resource.Id.LabelProductPlannedQty);

            TextProductPlannedQty = FindViewById<TextView>(Resource.Id.TextProductPlannedQty);
            
            TextResourceQty = FindViewById<BXEditText>(Resource.Id.TextResourceQty);
            TextResourceQty.ValueType = Types.Quantity;
            
            TextBasePerPlannedQty = FindViewById<TextView>(Resource.Id.TextBasePerPlannedQty);
            
            TextCompletion = FindViewById<BXEditText>(Resource.Id.TextCompletion);
            // Completion is a percentage value and is forwarded unchanged as a decimal on Next.
            TextCompletion.ValueType = Types.Percent;
            
            CheckFinished = FindViewById<BXSwitch>(Resource.Id.CheckFinished);
            
            TextComment = FindViewById<BXEditText>(Resource.Id.TextComment);

            ButtonCancel = FindViewById<BXButton>(Resource.Id.ButtonCancel);
            ButtonNext = FindViewById<BXButton>(Resource.Id.ButtonNext);
            
            SelectorDateFrom.Click += SelectorDateFrom_Click;
            SelectorDateTo.Click += SelectorDateTo_Click;
            SelectorTimeFrom.Click += SelectorTimeFrom_Click;
            SelectorTimeTo.Click += SelectorTimeTo_Click;

            // The Validate handlers forward each confirmed job time or product quantity to the
            // event object for checking.
            TextJobTime.Validate += TextJobTime_Validate;
            TextProductQty.Validate += TextProductQty_Validate;

            ButtonCancel.Click += ButtonCancel_Click;
            ButtonNext.Click += ButtonNext_Click;
            
            ScreenEvents.OnLoad();
        }

        protected override string Caption
        {
            get
            {
	            return GetString(Resource.String.BookHours);
            }
        }

        public override int FocusOnActivate
        {
            get
            {
                return Resource.Id.SelectorDateFrom;
            }
        }

        protected override bool AllowUpAction
        {
            get 
            {
                return true;
            }
        }

        /// <summary>
        /// The action bar Up arrow behaves exactly like the Cancel button.
        /// </summary>
        protected override void OnUpActionPressed() 
        {
            ScreenEvents.OnCancelPressed();
        }

        protected override void OnDestroy()
        {
            // The base teardown runs first, then the event object is told the screen is unloaded.
            base.OnDestroy();
            ScreenEvents.OnUnload();
        }

        void ButtonNext_Click(object sender, EventArgs e)
        {
            // Empty numeric fields are sent as 0. Job time is turned from hours into whole minutes
            // by multiplying by 60 and applying Convert.ToInt32, which rounds to the nearest
            // integer with ties to even: 1.5 h gives 90, and 0.0425 h (2.55 min) gives 3.
            ScreenEvents.OnNextPressed(
                TextProductQty.ValueAsDecimal ?? 0,
                TextResourceQty.ValueAsDecimal ?? 0,
                SelectorDateFrom.GetValueAs<DateTime>(),
                SelectorTimeTo.GetValueAs<TimeSpan>(),
                SelectorTimeFrom.GetValueAs<TimeSpan>(),
                Convert.ToInt32((TextJobTime.ValueAsDecimal ?? 0) * 60),
                TextCompletion.ValueAsDecimal ?? 0,
                CheckFinished.Checked,
                TextComment.Text);
        }

        void ButtonCancel_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnCancelPressed();
        }

        void TextProductQty_Validate(object sender, EventArgs e)
        {
            // A blank quantity is reported as 0 rather than null.
            ScreenEvents.OnProductQtyValidating(TextProductQty.ValueAsDecimal ?? 0);
        }

        void TextJobTime_Validate(object sender, EventArgs e)
        {
            // Sends the start date and start time together with the job length in minutes, using
            // the same times-60 rounding as Next; for example, 2.25 h gives 135.
            ScreenEvents.OnJobTimeValidating(SelectorDateFrom.GetValueAs<DateTime>(), SelectorTimeFrom.GetValueAs<TimeSpan>(), Convert.ToInt32((TextJobTime.ValueAsDecimal ?? 0) * 60));
        }


        /// <summary>
        /// Opens a time picker seeded with the current end time, with this screen as parent and
        /// SELECTOR_TIME_TO as the id that SetTimeFromTimePicker matches when a time comes back.
        /// </summary>
        void SelectorTimeTo_Click(object sender, EventArgs e)
        {
            (new TimePickerDialog()).Show(this.FragmentManager, "tag01", this, SelectorTimeTo.GetValueAs<TimeSpan>(), SELECTOR_TIME_TO);
        }

        /// <summary>
        /// Start-time counterpart of the handler above, identified by SELECTOR_TIME_FROM.
        /// </summary>
        void SelectorTimeFrom_Click(object sender, EventArgs e)
        {
            (new TimePickerDialog()).Show(this.FragmentManager, "tag01", this, SelectorTimeFrom.GetValueAs<TimeSpan>(), SELECTOR_TIME_FROM);
        }

        /// <summary>
        /// Opens a date picker seeded with the end date; SetDateFromDatePicker matches the result
        /// on SELECTOR_DATE_TO.
        /// </summary>
        void SelectorDateTo_Click(object sender, EventArgs e)
        {
            (new DatePickerDialog()).Show(this.FragmentManager, "tag01", this, SelectorDateTo.GetValueAs<DateTime>(), SELECTOR_DATE_TO);
        }

        /// <summary>
        /// Start-date counterpart, matched on SELECTOR_DATE_FROM.
        /// </summary>
        void SelectorDateFrom_Click(object sender, EventArgs e)
        {
            (new DatePickerDialog()).Show(this.FragmentManager, "tag01", this, SelectorDateFrom.GetValueAs<DateTime>(), SELECTOR_DATE_FROM);
        }
        public void CloseScreen()
        {
            Close();
        }
    
        /// <summary>
        /// Fills the read-only header and planning texts and the unit suffixes from the resource
        /// and the job. It then resets job time, product quantity and resource quantity to 0,
        /// overwriting any values set in those fields earlier.
        /// </summary>
        public void SetInformationFields(BradeRex.ProductionOrderResource resource, BradeRex.Job job)
        {
            TextProductionOrder.Text = "#" + resource.ProductionOrderDocNum.ToUIString() + " " + resource.MainProductCode.AddDetailsToText(resource.MainProductName);

            // A positive job ID is appended to the resource id, so resource 12 and job 7 give
            // '12-7'; otherwise only the resource id is shown.
            if (job.ID > 0)
                TextResource.Text = (job.ProductionOrderResourceID + "-" + job.ID).AddDetailsToText(job.ResourceCode + " - " + job.ResourceName);
            else
                TextResource.Text = job.ProductionOrderResourceID.AddDetailsToText(job.ResourceCode + " - " + job.ResourceName);

            // A unit suffix is set only when a unit is present, so an empty UoM leaves the field
            // without one.
            if (!String.IsNullOrEmpty(resource.UoM))
            {
                TextResourceQty.UoMAlignment = UoMAlignment.PostFixWithSpace;
                TextResourceQty.UoM = resource.UoM;
            }

            // MainProduct may be null; in that case the product quantity gets no unit and the
            // planned-quantity text below is left untouched.
            if (job.MainProduct != null && !String.IsNullOrEmpty(job.MainProduct.InventoryUoM))
            {
                TextProductQty.UoMAlignment = UoMAlignment.PostFixWithSpace;
                TextProductQty.UoM = job.MainProduct.InventoryUoM;
            }

            // TimePerResUnit is read as seconds and formatted as hours:minutes:seconds; for
            // example, 3725 gives 1:02:05.
            var time = TimeSpan.FromSeconds(resource.TimePerResUnit);
            TextTimePerResource.Text = String.Format("{0}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
            TextResourcePerTime.Text = resource.ResUnitPerTime.IntToUIString(UoMAlignment.PostFixWithSpace, resource.UoM);
            // The format resource receives the base quantity, its unit, the planned quantity and
            // its unit, in that order.
            TextBasePerPlannedQty.Text = UIConnector.Me.TranslateText(Resource.String.BasePerPlannedQuantityFormat,
                resource.BaseQuantity.ToUIString(), resource.UoM, resource.PlannedQuantity.ToUIString(), resource.UoM);

            if (job.MainProduct != null)
            {
                TextProductPlannedQty.Text = job.MainProduct.PlannedQuantity.ToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, job.MainProduct.InventoryUoM);
            }

            TextJobTime.ValueAsDecimal = 0;
            TextProductQty.ValueAsDecimal = 0;
            TextResourceQty.ValueAsDecimal = 0;        
        }

        public void SetResourceQty(decimal quantity)
        {
            TextResourceQty.ValueAsDecimal = quantity;
        }

        public void SetProductQty(decimal quantity)
        {
            TextProductQty.ValueAsDecimal = quantity;
        }

        public void SetDateTimes(DateTime dateFrom, DateTime dateTo, TimeSpan timeFrom, TimeSpan timeTo)
        {
            SelectorDateFrom.SetValue(dateFrom, dateFrom.ToUIString());
            SelectorDateTo.SetValue(dateTo, dateTo.ToUIString());
            SelectorTimeFrom.SetValue(timeFrom, timeFrom.ToUIString());
            SelectorTimeTo.SetValue(timeTo, timeTo.ToUIString());

            // Each date is combined with its time at minute precision, which ignores seconds and
            // any time part already in the date. For example, 08:00 to 16:30 on the same day gives
            // 510 minutes, stored as 8.5 hours; an end earlier than the start gives a negative job
            // time.
            DateTime jobDateTo = new DateTime(dateTo.Year, dateTo.Month, dateTo.Day, timeTo.Hours, timeTo.Minutes, 0);
            DateTime jobDateFrom = new DateTime(dateFrom.Year, dateFrom.Month, dateFrom.Day, timeFrom.Hours, timeFrom.Minutes, 0);

            var minutes = (jobDateTo - jobDateFrom).TotalMinutes;
            TextJobTime.ValueAsDecimal = ((decimal)minutes / 60);
        }

        /// <summary>
        /// Converts a minute count to hours for display with the hour abbreviation; for example,
        /// 150 gives 2.5 h.
        /// </summary>
        public void SetThisDayField(int minutes)
        {
            TextThisDay.Text = (Convert.ToDecimal(minutes) / 60).ToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, GetText(Resource.String.HourAbbreviation));
        }

        public void SetCommentField(string comment)
        {
            TextComment.Text = comment;
        }

        /// <summary>
        /// Gone, not Invisible, so the product quantity rows take no layout space.
        /// </summary>
        public void HideProductQtyField()
        {
            LabelProductQty.Visibility = ViewStates.Gone;
            TextProductQty.Visibility = ViewStates.Gone;
            LabelProductPlannedQty.Visibility = ViewStates.Gone;
            TextProductPlannedQty.Visibility = ViewStates.Gone;
        }

        public void SetFinishedField(bool finished)
        {
            CheckFinished.Checked = finished;
        }

        public void SetCompletionPercentageField(decimal percentage)
        {
            TextCompletion.ValueAsDecimal = percentage;
        }

        public void DisableResourceQtyField()
        {
            TextResourceQty.Enabled = false;
        }

        /// <summary>
        /// Callback for the time picker. The id decides which selector takes the new time, and
        /// after either change all four current date and time values are sent for validation. An
        /// unknown id changes nothing and sends nothing.
        /// </summary>
        public void SetTimeFromTimePicker(string id, TimeSpan time)
        {
            if(id ==  SELECTOR_TIME_FROM)
            {
                SelectorTimeFrom.SetValue(time, time.ToUIString());
                ScreenEvents.OnDateTimeValidating(SelectorDateFrom.GetValueAs<DateTime>(), SelectorDateTo.GetValueAs<DateTime>(), SelectorTimeFrom.GetValueAs<TimeSpan>(), SelectorTimeTo.GetValueAs<TimeSpan>());
            }
            if(id ==  SELECTOR_TIME_TO)
            {
                SelectorTimeTo.SetValue(time, time.ToUIString());
                ScreenEvents.OnDateTimeValidating(SelectorDateFrom.GetValueAs<DateTime>(), SelectorDateTo.GetValueAs<DateTime>(), SelectorTimeFrom.GetValueAs<TimeSpan>(), SelectorTimeTo.GetValueAs<TimeSpan>());
            }
        }

        /// <summary>
        /// Date counterpart of SetTimeFromTimePicker: it makes the same validation call after
        /// either selector changes and has no effect for other ids.
        /// </summary>
        public void SetDateFromDatePicker(string id, DateTime date)
        {
            if (id == SELECTOR_DATE_FROM)
            {
                SelectorDateFrom.SetValue(date, date.ToUIString());
                ScreenEvents.OnDateTimeValidating(SelectorDateFrom.GetValueAs<DateTime>(), SelectorDateTo.GetValueAs<DateTime>(), SelectorTimeFrom.GetValueAs<TimeSpan>(), SelectorTimeTo.GetValueAs<TimeSpan>());
            }
            if (id == SELECTOR_DATE_TO)
            {
                SelectorDateTo.SetValue(date, date.ToUIString());
                ScreenEvents.OnDateTimeValidating(SelectorDateFrom.GetValueAs<DateTime>(), SelectorDateTo.GetValueAs<DateTime>(), SelectorTimeFrom.GetValueAs<TimeSpan>(), SelectorTimeTo.GetValueAs<TimeSpan>());
            }
        }
    }
}
