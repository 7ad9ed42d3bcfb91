/*
 * Drives an Android form for starting a setup or a job on a production order resource, with an
 * optional machine or employee asset and a comment. OnCreate builds the view and wires events. If
 * the launching Intent carries a non-empty "resourceID" extra, OnCreate passes it to
 * OnResourceIDScanned before OnLoad, so the events object sees a preset resource ahead of loading.
 * User actions go out through private handlers to the events object. The public members are the
 * return path it uses to fill, show, hide, focus or close the screen, and OnDestroy calls OnUnload
 * after base teardown.
 */
using System;


using NorreRio;
using NorreRio.EventInterfaces;
using NorreRio.Screens;

using BradeRex;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using BXMobileClientFramework.Widgets;
using AppLogicBaseCustomization;
using AppLogicBaseInterfaces;

namespace RalbeRix.Screens
{
    [Activity(Theme = "@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateVisible, Icon = "@drawable/icon")]
    public class StartJobScreen : MWActivityBase, IStartJobScreen, IMScreenServices, IMScreenCustomizationServices
    {
        /// <summary>
        /// Resource field whose Validate forwards its text and whose picker raises CFLClicked; both
        /// are wired in OnCreate.
        /// </summary>
        BXEditText TextResource { get; set; }
        TextView TextResourceDetails { get; set; }

        TextView TextProductionOrder { get; set; }

        TextView LabelComment { get; set; }

        TextView TextComment { get; set; }

        TextView LabelAsset { get; set; }

        BXEditText TextAsset { get; set; }
        TextView TextAssetDetails { get; set; }

        /// <summary>
        /// The two start buttons map to distinct calls, OnStartSetupPressed and OnStartJobPressed;
        /// the screen keeps no state telling them apart.
        /// </summary>
        BXButton ButtonStartSetup { get; set; }
        BXButton ButtonStartJob { get; set; }

        BXButton ButtonLogout { get; set; }

        /// <summary>
        /// Assigned from AL.GetStartJobEvents in OnCreate before any handler is attached; until
        /// then it is null.
        /// </summary>
        protected IStartJobEvents ScreenEvents { get; set; }

        protected override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            // The layout must be set first, or the FindViewById lookups below return null.
            SetContentView(Resource.Layout.Screen_StartJob);

            ScreenEvents = AL.GetStartJobEvents(this);

            TextResource = FindViewById<BXEditText>(Resource.Id.TextResource);
            TextResource.IsCFLEnabled = true;
            TextResourceDetails = FindViewById<TextView>(Resource.Id.TextResourceDetails);

            TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);

            LabelComment = FindViewById<TextView>(Resource.Id.LabelComment);
            TextComment = FindViewById<TextView>(Resource.Id.TextComment);

            LabelAsset = FindViewById<TextView>(Resource.Id.LabelAsset);
            TextAsset = FindViewById<BXEditText>(Resource.Id.TextAsset);
            // Both fields allow picking at start; DisableResourcePicking later switches it off for
            // the resource field alone.
            TextAsset.IsCFLEnabled = true;
            TextAssetDetails = FindViewById<TextView>(Resource.Id.TextAssetDetails);

            ButtonStartSetup = FindViewById<BXButton>(Resource.Id.ButtonStartSetup);
            ButtonStartJob = FindViewById<BXButton>(Resource.Id.ButtonStartJob);

            ButtonLogout = FindViewById<BXButton>(Resource.Id.ButtonLogout);

            TextResource.Validate += TextResource_Validate;
            TextResource.CFLClicked += TextResource_CFLClick;
            ButtonStartSetup.Click += ButtonStartSetup_Click;
            ButtonStartJob.Click += ButtonStartJob_Click;
            ButtonLogout.Click += ButtonLogout_Click;
            TextAsset.CFLClicked += TextAsset_CFLClicked;
            TextAsset.Validate += TextAsset_Validate;

            // The check skips both a missing extra and an empty string, so only a present id is
            // forwarded, and that happens before OnLoad.
            if (!string.IsNullOrEmpty(Intent.GetStringExtra("resourceID")))
                ScreenEvents.OnResourceIDScanned(Intent.GetStringExtra("resourceID"));

            // Last step, so callbacks raised while loading target views that are already found and
            // wired.
            ScreenEvents.OnLoad();
        }

        protected override string Caption { get { return GetText(Resource.String.StartJob); } }
        public override int FocusOnActivate { get { return Resource.Id.TextResource; } }
        protected override bool AllowUpAction { get { return true; } }
        /// <summary>
        /// Up navigation goes to the same OnLogout as the logout button.
        /// </summary>
        protected override void OnUpActionPressed() {
            ScreenEvents.OnLogout();
        }
        protected override void OnDestroy() {
            base.OnDestroy();
            ScreenEvents.OnUnload();
        }

        /// <summary>
        /// Sends the asset field's current text, whether it was typed, scanned or filled by
        /// FillAssetField.
        /// </summary>
        private void TextAsset_Validate(object sender, EventArgs e) {
            ScreenEvents.OnAssetCodeScanned(TextAsset.Text);
        }

        private void TextAsset_CFLClicked(object sender, EventArgs e) {
            ScreenEvents.OnAssetCFLClicked();
        }

        private void ButtonLogout_Click(object sender, EventArgs e) {
            ScreenEvents.OnLogout();
        }

        private void ButtonStartJob_Click(object sender, EventArgs e) {
            ScreenEvents.OnStartJobPressed();
        }

        private void ButtonStartSetup_Click(object sender, EventArgs e) {
           ScreenEvents.OnStartSetupPressed();
        }

        private void TextResource_CFLClick(object sender, EventArgs e) {
            ScreenEvents.OnResourceCFLClicked();
        }

        private void TextResource_Validate(object sender, EventArgs e) {
            ScreenEvents.OnResourceIDScanned(TextResource.Text);
        }

        #region IStartJobScreen Members
        /// <summary>
        /// False leaves the layout caption in place; either way the button still triggers OnLogout.
        /// </summary>
        public void SetCancelButtonCaption(bool comesFromRunningJobsScreen) {
            if (comesFromRunningJobsScreen) {
                ButtonLogout.Text = GetText(Resource.String.Cancel);
            }
        }
        public void CloseScreen() {
            Close();
        }
        public void FocusOnResourceField() {
            TextResource.RequestFocus();
        }
     
        public void ClearEmployeeOnLogout() {
            
        }

        public void FocusOnAssetField() {
            TextAsset.RequestFocus();
        }

        /// <summary>
        /// Null clears the three resource views. For example, ID "M3" with ActivityCode 10 shows
        /// "M3-10" and with ActivityCode 0 shows "M3". The order line reads "#88: K2 - Housing" for
        /// DocNum 88.
        /// </summary>
        public void FillResourceField(ProductionOrderResource resource) {
            if (resource == null) {
                TextResource.Text = "";
                TextResourceDetails.Text = "";
                TextProductionOrder.Text = "";
            } else {
                if(resource.ActivityCode > 0)
                {
                    TextResource.Text = resource.ID + "-" + resource.ActivityCode;
                } else {
                    TextResource.Text = resource.ID;
                }
                TextResourceDetails.Text = resource.Code + " - " + resource.Name;

                TextProductionOrder.Text = string.Format("#{0}: {1} - {2}", resource.ProductionOrderDocNum, resource.MainProductCode, resource.MainProductName);
            }
        }
        /// <summary>
        /// An Item fills code and name, an Employee fills UICode and UIName, and null clears both;
        /// other types change nothing.
        /// </summary>
        public void FillAssetField(object asset) {
            if (asset is Item && asset != null) {
                TextAsset.Text = (asset as Item).Code;
                TextAssetDetails.Text = (asset as Item).Name;
            } else if (asset is Employee && asset != null) {
                TextAsset.Text = (asset as Employee).UICode;
                TextAssetDetails.Text = (asset as Employee).UIName;
            } else if (asset == null) {
                TextAsset.Text = "";
                TextAssetDetails.Text = "";
            }
        }

        /// <summary>
        /// Only Machine and Labor show the asset views, each with its own label text; Other and
        /// unlisted values set all three to Gone.
        /// </summary>
        public void EnableAssetField(ResourceTypes resourceType) {
            switch (resourceType) {
                case ResourceTypes.Machine:
                    LabelAsset.Visibility = ViewStates.Visible;
                    TextAsset.Visibility = ViewStates.Visible;
                    TextAssetDetails.Visibility = ViewStates.Visible;
                    LabelAsset.Text = GetText(Resource.String.Machine);
                    break;
                case ResourceTypes.Labor:
                    LabelAsset.Visibility = ViewStates.Visible;
                    TextAsset.Visibility = ViewStates.Visible;
                    TextAssetDetails.Visibility = ViewStates.Visible;
                    LabelAsset.Text = GetText(Resource.String.Employee);
                    break;
                case ResourceTypes.Other:
                default:
                    LabelAsset.Visibility = ViewStates.Gone;
                    TextAsset.Visibility = ViewStates.Gone;
                    TextAssetDetails.Visibility = ViewStates.Gone;
                    break;
            }
        }

        public void DisableResourcePicking()
        {
            TextResource.IsCFLEnabled = false;
        }

        public void EnableCommentField(bool enabled) {
            if (enabled) {
                LabelComment.Visibility = ViewStates.Visible;
                TextComment.Visibility = ViewStates.Visible;
            } else {
                LabelComment.Visibility = ViewStates.Gone;
                TextComment.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// A null or empty note is skipped, keeping whatever text the field already had.
        /// </summary>
        public void FillCommentField(string note) {
            if (!string.IsNullOrEmpty(note)) {
                TextComment.Text = note;
            }
        }

        /// <summary>
        /// Picker results take the same route as scans. For a resource the id is
        /// DocEntry-LineNum-ActivityCode, so 31, 4 and 0 give "31-4-0", where FillResourceField
        /// would leave out a zero activity code.
        /// </summary>
        public void OnItemReceivedFromChooser(string id, object item) {
            if (id == "Resource") {
                ScreenEvents.OnResourceIDScanned((item as ProductionOrderResource).ProductionOrderDocEntry + "-"
                                                    + (item as ProductionOrderResource).LineNum + "-" + (item as ProductionOrderResource).ActivityCode); 
            }
            // Type checks run independently of the id. An Employee is forwarded by EmpNumber as
            // text, so 1045 becomes "1045", rather than by the UICode shown in the field.
            if (item is Item) {
                ScreenEvents.OnAssetCodeScanned((item as Item).Code);
            }
            if (item is Employee) {
                ScreenEvents.OnAssetCodeScanned((item as Employee).EmpNumber.ToString());
            }
        }
        
        #endregion
    }
}
