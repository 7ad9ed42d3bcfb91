/*
 * Shows a read-only summary of a job booking before it is confirmed, and forwards each user action
 * to an events object created in OnCreate by passing this screen to AL.GetJobConfirmationEvents.
 * That events object drives the screen back through its public methods. It fills the value views
 * with SetInformationTextBoxes, collapses label and value pairs with the Hide methods, relabels
 * the book button and closes the screen. The back button and the up action both raise the cancel
 * event, while the book button raises the done event. OnLoad is raised only after every control
 * has been looked up, and OnUnload is raised after the base class has handled destruction.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using EventInterfaces=NorreRio.EventInterfaces;

using RalbeRix.Services;
using AL=NorreRio.AppLogic;
using BradeRex;
using NorreRio.Screens;
using BXMobileClientFramework;

using Resource = RalbeRix.Resource;

namespace RalbeRix.Screens
{
    [Activity(Theme = "@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize, Icon="@drawable/icon")]
    public class JobConfirmationScreen : MWActivityBase, IJobConfirmationScreen
    {
        /// <summary>
        /// Declared with new, so it hides the base class property of the same name. Code that goes
        /// through this class gets the job-confirmation events, while code compiled against the
        /// base class reads the base property instead.
        /// </summary>
        protected new EventInterfaces.IJobConfirmationEvents ScreenEvents
        {
            get;
            set;
        }

        #region UI controls

        private TextView LabelBooking
        {
            get;
            set;
        }

        private TextView TextBooking
        {
            get;
            set;
        }

        private TextView LabelProductionOrder
        {
            get;
            set;
        }

        private TextView TextProductionOrder
        {
            get;
            set;
        }

        private TextView LabelResource
        {
            get;
            set;
        }

        private TextView TextResource
        {
            get;
            set;
        }

        private TextView LabelResourceQty
        {
            get;
            set;
        }

        private TextView TextResourceQty
        {
            get;
            set;
        }

        private TextView LabelProductQty
        {
            get;
            set;
        }

        private TextView TextProductQty
        {
            get;
            set;
        }

        private TextView LabelMaterials
        {
            get;
            set;
        }

        private TextView TextMaterials
        {
            get;
            set;
        }

        private TextView LabelSerialBatch
        {
            get;
            set;
        }

        private TextView TextSerialBatch
        {
            get;
            set;
        }

        private TextView LabelByProducts
        {
            get;
            set;
        }

        private TextView TextByProducts
        {
            get;
            set;
        }

        private BXMobileClientFramework.Widgets.BXButton ButtonBack
        {
            get;
            set;
        }

        private BXMobileClientFramework.Widgets.BXButton ButtonBook
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Inflates the layout, creates the events object, caches each control and wires the two
        /// buttons, and only then raises OnLoad. Any call the events object makes back into this
        /// screen while loading therefore finds every control property already assigned.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Screen_JobConfirmation);
            // Assigned before the button handlers are attached, so a click can never reach a null
            // ScreenEvents.
            ScreenEvents = AL.GetJobConfirmationEvents(this);
            LabelBooking = FindViewById<TextView>(Resource.Id.LabelBooking);
            TextBooking = FindViewById<TextView>(Resource.Id.TextBooking);
            LabelProductionOrder = FindViewById<TextView>(Resource.Id.LabelProductionOrder);
            TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);
            LabelResource = FindViewById<TextView>(Resource.Id.LabelResource);
            TextResource = FindViewById<TextView>(Resource.Id.TextResource);
            LabelResourceQty = FindViewById<TextView>(Resource.Id.LabelResourceQty);
            TextResourceQty = FindViewById<TextView>(Resource.Id.TextResourceQty);
            LabelProductQty = FindViewById<TextView>(Resource.Id.LabelProductQty);
            TextProductQty = FindViewById<TextView>(Resource.Id.TextProductQty);
            LabelMaterials = FindViewById<TextView>(Resource.Id.LabelMaterials);
            TextMaterials = FindViewById<TextView>(Resource.Id.TextMaterials);
            LabelSerialBatch = FindViewById<TextView>(Resource.Id.LabelSerialBatch);
            TextSerialBatch = FindViewById<TextView>(Resource.Id.TextSerialBatch);
            LabelByProducts = FindViewById<TextView>(Resource.Id.LabelByProducts);
            TextByProducts = FindViewById<TextView>(Resource.Id.TextByProducts);

            ButtonBack = FindViewById<BXMobileClientFramework.Widgets.BXButton>(RalbeRix.Resource.Id.ButtonBack);
            ButtonBook = FindViewById<BXMobileClientFramework.Widgets.BXButton>(RalbeRix.Resource.Id.ButtonBook);

            ButtonBack.Click += new EventHandler(ButtonBack_Click);
            ButtonBook.Click += new EventHandler(ButtonBook_Click);

            ScreenEvents.OnLoad();
        }

        #region MWActivityBase members

        protected override string Caption
        {
            get { return GetText(Resource.String.JobConfirmation); }
        }

        /// <summary>
        /// Returns the book button's resource id, which makes that control the one named for focus
        /// when the screen activates.
        /// </summary>
        public override int FocusOnActivate
        {
            get
            {
                return Resource.Id.ButtonBook;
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
        /// Up navigation is handled exactly like the back button: both raise OnCancelPressed.
        /// </summary>
        protected override void OnUpActionPressed()
        {
            ScreenEvents.OnCancelPressed();
        }

        /// <summary>
        /// The base class tears down first, and OnUnload is raised as the last step.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            ScreenEvents.OnUnload();
        }
        #endregion

        private void ButtonBook_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnDonePressed();
        }

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnCancelPressed();
        }

        #region IJobConfirmationScreen member

        public void CloseScreen()
        {
            Close();
        }

        #endregion

        #region IBXMWScreenBase members

        public void ClearEmployeeOnLogout()
        {
        }

        #endregion
        #region IMScreenServices members

        public void SetCaption(string caption)
        {
            SetTitleWithDetails(UI.TranslateText(caption));
        }

        /// <summary>
        /// Only the book button's label changes; its click still raises OnDonePressed.
        /// </summary>
        public void SetDoneButtonText(string captionID)
        {
            ButtonBook.Text = UI.TranslateText(captionID);
        }

        public void DisableControlsInViewMode()
        {
        }

        #endregion

        #region IJobConfirmationScreen members

        /// <summary>
        /// Fills each value view from the job and the counts, while the labels come from the
        /// layout. Visibility is not touched here, so a field hidden by a Hide method stays hidden
        /// even though its text is still set.
        /// </summary>
        public void SetInformationTextBoxes(Job job, decimal productQuantity, decimal resourceQuantity, string productUoM, string resourceUoM, int serialNumbersCount, int batchNumbersCount, int byProductsCount, int materialsCount)
        {
            // A job ID of zero puts the Booking string after the "#", so an unsaved job reads as
            // "#" plus that text. Any other ID, for example 57, appears as "#" followed by 57 in
            // its UI string form.
            this.TextBooking.Text = "#" + (job.ID == 0 ? GetText(Resource.String.Booking) : job.ID.ToUIString());
            // Order and product share one line: "#", the document number, a space, then the
            // product code with its name added as details.
            this.TextProductionOrder.Text = "#" + job.ProductionOrderDocNum.ToUIString() + " " + BXMobileClientFramework.Utility.AddDetailsToText(job.ProductCode, job.ProductName);
            this.TextResource.Text = BXMobileClientFramework.Utility.AddDetailsToText(job.ProductionOrderResourceID, job.ResourceCode + " - " + job.ResourceName);
            // Each quantity is formatted as a quantity with its own unit of measure appended after
            // a space, so the resource and product lines can use different units.
            this.TextResourceQty.Text = resourceQuantity.ToUIString(BXMobileClientFramework.Types.Quantity, BXMobileClientFramework.UoMAlignment.PostFixWithSpace, resourceUoM);
            this.TextProductQty.Text = productQuantity.ToUIString(BXMobileClientFramework.Types.Quantity, BXMobileClientFramework.UoMAlignment.PostFixWithSpace, productUoM);
            // The serial and batch counts go into one localized template together, while materials
            // and by-products each get their own template with a single count.
            this.TextSerialBatch.Text = Services.UIConnector.Me.TranslateText(Resource.String.ConfirmationSerialBatch, serialNumbersCount.ToUIString(), batchNumbersCount.ToUIString());
            this.TextMaterials.Text = Services.UIConnector.Me.TranslateText(Resource.String.ConfirmationMaterials, materialsCount.ToUIString());
            this.TextByProducts.Text = Services.UIConnector.Me.TranslateText(Resource.String.ConfirmationByProducts, byProductsCount.ToUIString());
        }

        /// <summary>
        /// ViewStates.Gone removes both the label and its value from the layout, so the rows below
        /// move up instead of leaving a blank gap.
        /// </summary>
        public void HideProductField()
        {
            LabelProductQty.Visibility = ViewStates.Gone;
            TextProductQty.Visibility = ViewStates.Gone;
        }

        public void HideSerialBatchField()
        {
            LabelSerialBatch.Visibility = ViewStates.Gone;
            TextSerialBatch.Visibility = ViewStates.Gone;
        }

        public void HideMaterialsField()
        {
            LabelMaterials.Visibility = ViewStates.Gone;
            TextMaterials.Visibility = ViewStates.Gone;
        }

        public void HideByProductsField()
        {
            LabelByProducts.Visibility = ViewStates.Gone;
            TextByProducts.Visibility = ViewStates.Gone;
        }
        #endregion
        #region IMessageBoxParent members

        /// <summary>
        /// messageBoxId is not read. Whichever message box answered, the pressed button number is
        /// forwarded to OnStartJobPart.
        /// </summary>
        public void SetMessageBoxAnswer(int button, string messageBoxId)
        {
            ScreenEvents.OnStartJobPart(button);
        }

        #endregion


    }
}
