/*
 * Activity that shows details of a production order resource and collects the figures for stopping
 * a job: resource quantity, product quantity, completion percent, a finished flag and a comment.
 * OnCreate binds the views and then calls OnLoad on the IStopJobEvents object, which fills and
 * adjusts the screen through the IStopJobScreen methods. User actions travel the other way: Next,
 * Cancel, the up action and product quantity validation are all forwarded to the same events
 * object. Answers from a message box opened with this screen as parent come back through
 * SetMessageBoxAnswer.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using NorreRio;
using BradeRex;
using RalbeRix;
using RalbeRix.Screens;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;
using EldeLin;
using RalbeRix.Services;

namespace RalbeRix.Screens
{
    [Activity(Label = "", Icon = "@drawable/icon", Theme = "@style/theme_default", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class StopJobScreen : MWActivityBase, IStopJobScreen, IMessageBoxParent
    {
        /// <summary>
        /// Obtained in OnCreate before any view events are wired; every handler and OnDestroy call
        /// it.
        /// </summary>
        protected IStopJobEvents ScreenEvents { get; set; }

        private TextView TextProductionOrder { get; set; }
        private TextView TextResource { get; set; }
        private TextView TextStarted { get; set; }        
        private TextView TextMinutes { get; set; }        
        private TextView TextThisDay { get; set; }        
        private TextView TextTimePerResource { get; set; }        
        private TextView TextResourcePerTime { get; set; }
        private TextView LabelProductQty { get; set; }
        private BXEditText TextProductQty { get; set; }
        private TextView LabelProductPlannedQty { get; set; }        
        private TextView TextProductPlannedQty { get; set; }        
        private BXEditText TextResourceQty { get; set; }
        private TextView TextBasePerPlannedQty { get; set; }
        private BXEditText TextCompletion { get; set; }        
        private BXSwitch CheckFinished { get; set; }        
        private BXEditText TextComment { get; set; }        
        private BXButton ButtonCancel { get; set; }        
        private BXButton ButtonNext { get; set; }        

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Screen_StopJob);

            ScreenEvents = AL.GetStopJobEvents(this);

            TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);
            TextResource = FindViewById<TextView>(Resource.Id.TextResource);
            TextStarted = FindViewById<TextView>(Resource.Id.TextStarted);
            TextMinutes = FindViewById<TextView>(Resource.Id.TextMinutes);
            TextThisDay = FindViewById<TextView>(Resource.Id.TextThisDay);
            TextTimePerResource = FindViewById<TextView>(Resource.Id.TextTimePerResource);
            TextResourcePerTime = FindViewById<TextView>(Resource.Id.TextResourcePerTime);
            LabelProductQty = FindViewById<TextView>(Resource.Id.LabelProductQty);
            TextProductQty = FindViewById<BXEditText>(Resource.Id.TextProductQty);
            // Each editable numeric field gets its value type, quantity or percent, before OnLoad
            // can fill it.
            TextProductQty.ValueType = Types.Quantity;
            LabelProductPlannedQty = FindViewById<TextView>(Resource.Id.LabelProductPlannedQty);
            TextProductPlannedQty = FindViewById<TextView>(Resource.Id.TextProductPlannedQty);            
            TextResourceQty = FindViewById<BXEditText>(Resource.Id.TextResourceQty);
            TextResourceQty.ValueType = Types.Quantity;
            TextBasePerPlannedQty = FindViewById<TextView>(Resource.Id.TextBasePerPlannedQty);
            TextCompletion = FindViewById<BXEditText>(Resource.Id.TextCompletion);
            TextCompletion.ValueType = Types.Percent;
            CheckFinished = FindViewById<BXSwitch>(Resource.Id.CheckFinished);
            TextComment = FindViewById<BXEditText>(Resource.Id.TextComment);
            ButtonCancel = FindViewById<BXButton>(Resource.Id.ButtonCancel);
            ButtonNext = FindViewById<BXButton>(Resource.Id.ButtonNext);

            TextProductQty.Validate += new EventHandler(TextProductQty_Validate);
            ButtonCancel.Click += new EventHandler(ButtonCancel_Click);
            ButtonNext.Click += new EventHandler(ButtonNext_Click);

            // Called last, once every view is bound and every handler attached, because any
            // IStopJobScreen setter the events object calls during OnLoad writes to these views.
            ScreenEvents.OnLoad();
        }

        protected override string Caption { get { return GetString(Resource.String.Stop); } }
        /// <summary>
        /// The product quantity field gets focus when the screen activates.
        /// </summary>
        public override int FocusOnActivate { get { return Resource.Id.TextProductQty; } }                
        protected override bool AllowUpAction { get { return true; } }

        /// <summary>
        /// The up arrow is handled exactly like the Cancel button.
        /// </summary>
        protected override void OnUpActionPressed()
        {                        
            ScreenEvents.OnCancelPressed();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            ScreenEvents.OnUnload();
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            // Empty numeric fields are sent as 0, so a blank completion field reports 0 rather
            // than null; the comment text is passed as typed.
            ScreenEvents.OnDoneClick(TextResourceQty.ValueAsDecimal ?? 0, 
                TextProductQty.ValueAsDecimal ?? 0, 
                TextCompletion.ValueAsDecimal ?? 0, 
                CheckFinished.Checked, 
                TextComment.Text);
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnCancelPressed();
        }

        private void TextProductQty_Validate(object sender, EventArgs e)
        {
            // Validation passes the current product quantity, again 0 when the field is empty.
            ScreenEvents.OnProductQtyValidating(TextProductQty.ValueAsDecimal ?? 0);
        }

        #region IStopJobScreen interface

        /// <summary>
        /// The events object ends the activity through this base Close.
        /// </summary>
        public void CloseScreen()
        {
            Close();
        }

        public void SetCaption(string caption)
        {
            SetTitleWithDetails(UI.TranslateText(caption));
        }

        /// <summary>
        /// Fills the read-only details from the resource and the job. The unit suffixes are set
        /// only when a unit is present, and the product planned quantity is left untouched when the
        /// job has no main product.
        /// </summary>
        public void SetInformationFields(ProductionOrderResource resource, Job job, int totalMinutes)
        {
            // Builds "#", the document number, a space, then the product code with its name added
            // by AddDetailsToText.
            TextProductionOrder.Text = "#" + Utility.ToUIString(resource.ProductionOrderDocNum)
                + " " + Utility.AddDetailsToText(resource.MainProductCode, resource.MainProductName);
            TextResource.Text = Utility.AddDetailsToText(resource.ID, resource.Code + " - " + resource.Name);
            TextMinutes.Text = Utility.ToUIString(totalMinutes, Types.Integer, UoMAlignment.PostFixWithSpace, GetText(Resource.String.MinuteAbbreviation));
            TextStarted.Text = Utility.ToUIString(resource.LastJobDate) + " " + Utility.ToUIString(resource.LastJobTime);
            if (!string.IsNullOrEmpty(resource.UoM))
            {
                TextResourceQty.UoM = resource.UoM;
                TextResourceQty.UoMAlignment = UoMAlignment.PostFixWithSpace;
            }
            if (job.MainProduct != null && !string.IsNullOrEmpty(job.MainProduct.InventoryUoM))
            {
                TextProductQty.UoM = job.MainProduct.InventoryUoM;
                TextProductQty.UoMAlignment = UoMAlignment.PostFixWithSpace;
            }
            // TimePerResUnit is in seconds: 3725 becomes 1 hour, 2 minutes and 5 seconds, passed
            // as three separate values to the format string.
            var timePerResUnit = TimeSpan.FromSeconds(resource.TimePerResUnit);
            TextTimePerResource.Text = UIConnector.Me.TranslateText(Resource.String.TimePerResourceUnit, timePerResUnit.Hours, timePerResUnit.Minutes, timePerResUnit.Seconds);
            TextResourcePerTime.Text = Utility.IntToUIString(resource.ResUnitPerTime, UoMAlignment.PostFixWithSpace, resource.UoM);
            TextBasePerPlannedQty.Text = UIConnector.Me.TranslateText(Resource.String.BasePerPlannedQuantityFormat, Utility.ToUIString(resource.BaseQuantity), resource.UoM, Utility.ToUIString(resource.PlannedQuantity), resource.UoM);
            if (job.MainProduct != null)
            {
                TextProductPlannedQty.Text = Utility.ToUIString(job.MainProduct.PlannedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, job.MainProduct.InventoryUoM);
            }
            // Ratios of zero or below show as 0, so -5 displays 0 while 40 displays 40.
            TextCompletion.ValueAsDecimal = job.CompletionRatio > 0 ? job.CompletionRatio : 0;            
            CheckFinished.Checked = job.IsFinished;
        }

        public void DisableResourceQtyField()
        {            
            TextResourceQty.Enabled = false;
        }

        public void DisableControlsInViewMode()
        {
        }

        public void SetResourceQty(decimal quantity)
        {
            TextResourceQty.ValueAsDecimal = quantity;
        }

        public void SetProductQty(decimal quantity)
        {
            TextProductQty.ValueAsDecimal = quantity;
        }

        /// <summary>
        /// Hides the editable product quantity and the planned quantity, labels included, so no
        /// product section remains.
        /// </summary>
        public void HideProductQtyField()
        {
            LabelProductQty.Visibility = ViewStates.Gone;
            TextProductQty.Visibility = ViewStates.Gone;
            LabelProductPlannedQty.Visibility = ViewStates.Gone;
            TextProductPlannedQty.Visibility = ViewStates.Gone;
        }
        
        public void SetThisDayField(int minutes)
        {
            // Minutes are divided by the decimal 60 to show hours with fractions: 90 minutes
            // becomes 1.5 and 45 becomes 0.75.
            TextThisDay.Text = Utility.ToUIString(minutes / 60m, Types.Quantity, UoMAlignment.PostFixWithSpace, GetText(Resource.String.HourAbbreviation));
        }

        public void SetCommentField(string comment)
        {
            TextComment.Text = comment;
        }

        #endregion

        #region IMessageBoxParent interface

        /// <summary>
        /// Every answer is treated as the reply to the cancel question: messageBoxId is ignored and
        /// only the button number is forwarded.
        /// </summary>
        public void SetMessageBoxAnswer(int button, string messageBoxId)
        {
            ScreenEvents.OnCancelAnswered(button);
        }

        #endregion
    }
}
