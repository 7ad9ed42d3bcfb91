/*
 * Shows and edits the materials of a production job. The screen displays the order and resource,
 * an item field with a chooser, a quantity field and a list of job materials. It forwards item
 * entry, add, update, serial or batch, next, back and row taps to an events object obtained from
 * the app logic. That object drives the screen back through public methods that bind the list,
 * select a row, fill or clear fields and toggle the serial or batch button. Row text is computed
 * into each JobMaterial's UI fields by RefreshUIFieldsOfMaterial and only those stored strings are
 * read by MaterialsAdapter.
 */
using System;
using System.Runtime.CompilerServices;
using NorreRio.EventInterfaces;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;
using BradeRex;
using RalbeRix;

using System.Collections.Generic;

using EldeLin;
using NorreRio;
using AppLogicBaseInterfaces;
using AppLogicBaseCustomization;
using RalbeRix.Services;

using NorreRio.Screens;
using RalbeRix.Screens;

namespace RalbeRix.Screens
{
    [Activity(WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, Theme = "@style/theme_default", Label = "", Icon = "@drawable/icon")]
    public class MaterialsScreen : MWActivityBase, IMaterialsScreen, IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        protected NorreRio.EventInterfaces.IMaterialsEvents ScreenEvents { get; set; }

        /// <summary>
        /// Same list reference as the one handed to the adapter. RefreshUIFields walks it, so
        /// SetListDataSource must have set it first.
        /// </summary>
        protected List<JobMaterial> DataMaterials { get; set; }

        private TextView TextProductionOrder { get; set; }
        private TextView TextResource { get; set; }
        private BXMobileClientFramework.Widgets.BXEditText TextItem { get; set; }
        private BXMobileClientFramework.Widgets.BXEditText TextQuantity { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonAdd { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonUpdate { get; set; }
        private BXMobileClientFramework.Widgets.BXListView ListMaterials { get; set; }
        private BXMobileClientFramework.Widgets.BXListViewHeader ListHeader { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonBack { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonNext { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonSerialBatch { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.Screen_Materials);

            // Obtained before the handlers below are attached, since each of them calls into it.
            this.ScreenEvents = this.AL.GetMaterialsEvents(this);

            this.TextProductionOrder = this.FindViewById<TextView>(Resource.Id.TextProductionOrder);
            this.TextResource = this.FindViewById<TextView>(Resource.Id.TextResource);
            this.TextItem = this.FindViewById<BXMobileClientFramework.Widgets.BXEditText>(Resource.Id.TextItem);
            this.TextQuantity = this.FindViewById<BXMobileClientFramework.Widgets.BXEditText>(Resource.Id.TextQuantity);
            // Typed as a quantity; the add, update and clear paths use ValueAsDecimal rather than
            // Text.
            this.TextQuantity.ValueType = BXMobileClientFramework.Types.Quantity;
            this.ButtonAdd = this.FindViewById<BXMobileClientFramework.Widgets.BXButton>(Resource.Id.ButtonAdd);
            this.ButtonUpdate = this.FindViewById<BXMobileClientFramework.Widgets.BXButton>(Resource.Id.ButtonUpdate);

            this.ListHeader = this.FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
            this.ListMaterials = this.FindViewById<BXListView>(Resource.Id.ListMaterials);
            this.ListMaterials.Header = this.ListHeader;

            this.ButtonBack = this.FindViewById<BXButton>(Resource.Id.ButtonBack);
            this.ButtonNext = this.FindViewById<BXButton>(Resource.Id.ButtonNext);

            this.ButtonSerialBatch = this.FindViewById<BXButton>(Resource.Id.ButtonSerialBatch);

            this.TextItem.Validate += new EventHandler(TextItem_Validate);
            // Enables the chooser on the item field; DisableItemPicking turns it off later without
            // removing the Validate handler.
            this.TextItem.IsCFLEnabled = true;
            this.TextItem.CFLClicked += new EventHandler(TextItem_CFLClick);
            this.ButtonAdd.Click += new EventHandler(ButtonAdd_Click);
            this.ButtonUpdate.Click += new EventHandler(ButtonUpdate_Click);

            this.ButtonBack.Click += new EventHandler(ButtonBack_Click);
            this.ButtonNext.Click += new EventHandler(ButtonNext_Click);
            this.ButtonSerialBatch.Click += new EventHandler(ButtonSerialBatch_Click);

            this.ListMaterials.SelectedChanged += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(ListMaterials_SelectedChanged);
            this.ListHeader.IndicatorClick += new EventHandler(this.ListHeader_SortingChanged);
            this.ListHeader.ItemSelected += new EventHandler(this.ListHeader_SortingChanged);

            // Runs last, so the logic can call back into a fully wired screen during load.
            this.ScreenEvents.OnLoad();
        }

        protected override string Caption
        {
            get { return this.GetString(Resource.String.Materials); }
        }

        public override int FocusOnActivate
        {
            get { return Resource.Id.TextItem; }
        }

        protected override bool AllowUpAction
        {
            get { return true; }
        }

        #region User interface events

        protected override void OnUpActionPressed()
        {
            this.ScreenEvents.OnCancelPressed();
        }

        /// <summary>
        /// Both header events re-sort the adapter directly by the list's current direction and
        /// method.
        /// </summary>
        private void ListHeader_SortingChanged(object sender, EventArgs e)
        {
            (this.ListMaterials.Adapter as MaterialsAdapter).SortItems(this.ListMaterials.IsAscending, this.ListMaterials.SelectedSortingMethod);
        }

        protected override void OnResume()
        {
            // base.OnResume in MWActivityBase raises the customization activation before the
            // framework resume. The resulting order is customization, base resume, then
            // OnActivate.
            base.OnResume();

            this.ScreenEvents.OnActivate();
        }

        protected override void OnDestroy()
        {
            // Unload is reported only after the base teardown.
            base.OnDestroy();

            this.ScreenEvents.OnUnload();
        }

        private void ListMaterials_SelectedChanged(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // The JobMaterial is read from the adapter at the tapped position, so it matches the
            // sorted order on screen.
            this.ScreenEvents.OnFocusedMaterialChanged((this.ListMaterials.Adapter as MaterialsAdapter)[e.Position]);
        }

        private void ButtonSerialBatch_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnSerialBatchPressed();
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnDonePressed();
        }

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnCancelPressed();
        }

        private void ButtonUpdate_Click(object sender, EventArgs e)
        {
            // When ValueAsDecimal is null, zero is sent instead, so OnUpdateSelectedItem never
            // receives null.
            this.ScreenEvents.OnUpdateSelectedItem(TextQuantity.ValueAsDecimal ?? Decimal.Zero);
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            // Same null-to-zero rule as update: a null value reaches OnAddSelectedItem as 0.
            this.ScreenEvents.OnAddSelectedItem(TextQuantity.ValueAsDecimal ?? Decimal.Zero);
        }

        private void TextItem_CFLClick(object sender, EventArgs e)
        {
            this.ScreenEvents.OnItemCFLClicked();
        }

        private void TextItem_Validate(object sender, EventArgs e)
        {
            // Hands the raw item text to the logic, with no check here.
            this.ScreenEvents.OnTextItemScanned(this.TextItem.Text);
        }

        #endregion User interface events

        #region Public stuff

        /// <summary>
        /// Selects the first row whose ItemCode equals the material's, then reports the given
        /// material object, not the row found, as focused. With rows coded A, B, C and a material
        /// coded B, row 1 is selected; if no row matches, SetSelection receives -1.
        /// </summary>
        public void SelectItem(JobMaterial material)
        {
            this.ListMaterials.SetSelection((this.ListMaterials.Adapter as MaterialsAdapter).IndexOf(material));
            this.ScreenEvents.OnFocusedMaterialChanged(material);
        }

        public void ClearItemCodeField()
        {
            this.TextItem.Text = "";
        }

        public void FocusOnItemCodeField()
        {
            this.TextItem.RequestFocus();
        }

        public void ClearQuantityField()
        {
            // Resets the field to the number 0 through ValueAsDecimal rather than emptying its
            // text.
            this.TextQuantity.ValueAsDecimal = 0;
        }

        public void FocusOnQuantityfield()
        {
            this.TextQuantity.RequestFocus();
        }

        /// <summary>
        /// Only tells the adapter to redraw. Row text comes from each material's stored UI fields,
        /// so those must be refreshed first if values changed.
        /// </summary>
        public void UpdateMaterialOnScreen()
        {
            (this.ListMaterials.Adapter as MaterialsAdapter).NotifyDataSetChanged();
        }

        /// <summary>
        /// Redraws from the adapter's current list; a material shows up only if it is already in
        /// the bound list.
        /// </summary>
        public void AddMaterialToJob(JobMaterial newMaterial)
        {
            (this.ListMaterials.Adapter as MaterialsAdapter).NotifyDataSetChanged();
        }

        public void CloseScreen()
        {
            this.Close();
        }

        public void SetItemCodeField(string itemCode)
        {
            this.TextItem.Text = itemCode;
        }

        public void DisableControlsInViewMode()
        {
            // NOP
        }

        public void SetListDataSource(List<JobMaterial> dataSource)
        {
            // Keeps the list for RefreshUIFields and builds a new adapter over the same reference,
            // replacing any earlier adapter.
            DataMaterials = dataSource;
            this.ListMaterials.Adapter = new MaterialsAdapter(this, DataMaterials, this.ListMaterials);
        }

        public void SetInformationTextBoxes(Job job)
        {
            // The order label is # followed by the formatted document number, a space and the
            // product details.
            this.TextProductionOrder.Text = "#" + Utility.ToUIString(job.ProductionOrderDocNum) + " " + Utility.AddDetailsToText(job.ProductCode, job.ProductName);
            // The resource detail joins code and name with a dash, so ResourceCode R1 and
            // ResourceName Press give R1 - Press next to the resource ID.
            this.TextResource.Text = Utility.AddDetailsToText(job.ProductionOrderResourceID, job.ResourceCode + " - " + job.ResourceName);
        }


        public void RefreshUIFields()
        {
            // Recomputes every material's display strings first, then notifies the adapter once
            // afterwards rather than redrawing per material.
            foreach (var material in DataMaterials)
            {
                RefreshUIFieldsOfMaterial(material);
            }
            (this.ListMaterials.Adapter as MaterialsAdapter).NotifyDataSetChanged();
        }

        public void RefreshUIFieldsOfMaterial(JobMaterial material)
        {
            // The usage text fills the QuantityOfPlanned template with the used quantity without
            // unit, and the planned quantity with the inventory unit.
            material.UIQuantityUsage = UIConnector.Me.TranslateText(Resource.String.QuantityOfPlanned, Utility.DecimalToUIString(material.Quantity, Types.Quantity),
                Utility.DecimalToUIString(material.PlannedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, material.InventoryUoM, false));
            // Origin, source and state are reset to empty strings on every refresh, overwriting
            // anything set earlier.
            material.UIOrigin = "";
            material.UISource = "";
            material.UIState = "";
            // The warehouse line fills the WarehouseUI template with the material's warehouse
            // code.
            material.UIWarehouse = UIConnector.Me.TranslateText(Resource.String.WarehouseUI, material.WarehouseCode);
        }

        public void SetSerialBatchButtonEnabled(bool enabled)
        {
            // Disabling also sets Gone, which removes the button from the layout instead of
            // leaving a gap; enabling restores Visible.
            this.ButtonSerialBatch.Enabled = enabled;
            if (enabled)
                this.ButtonSerialBatch.Visibility = ViewStates.Visible;
            else
                this.ButtonSerialBatch.Visibility = ViewStates.Gone;
        }

        public void DisableItemPicking()
        {
            // Only the chooser is turned off; text entered in the field still raises Validate and
            // reaches OnTextItemScanned.
            this.TextItem.IsCFLEnabled = false;
        }
        #endregion Public stuff
        #region Generated Xamarin Code
        /// <summary>
        /// Explicit interface members forward to the base activity, so callers holding the screen
        /// through IBXMWScreenBase or IMScreenServices reach the base behaviour.
        /// </summary>
        void IBXMWScreenBase.Close() {
          base.Close();
        }
        
        System.Type IBXMWScreenBase.GetType() {
          // Returns the runtime type of the screen through the base call.
          return base.GetType();
        }
        
        ScreenMode IMScreenServices.ScreenMode {
          get {
            return base.ScreenMode;
          }
          set {
            base.ScreenMode = value;
          }
        }
        
        ScreenState IMScreenServices.ScreenState {
          get {
            return base.ScreenState;
          }
          set {
            base.ScreenState = value;
          }
        }
        
        int IMScreenServices.IdleTimeoutInSeconds {
          get {
            return base.IdleTimeoutInSeconds;
          }
          set {
            base.IdleTimeoutInSeconds = value;
          }
        }
        
        int IMScreenServices.ScreenTimeoutInSeconds {
          get {
            return base.ScreenTimeoutInSeconds;
          }
          set {
            base.ScreenTimeoutInSeconds = value;
          }
        }
        #endregion
    }

    /// <summary>
    /// Row builder for JobMaterial lists; sorting and the position indexer come from the base
    /// adapter.
    /// </summary>
    public class MaterialsAdapter : BXListViewAdapter<JobMaterial>
    {
        public MaterialsAdapter(Activity context, System.Collections.Generic.List<JobMaterial> items, BXListView listView)
            : base(context, items, listView)
        {
        }

        public override Android.Views.View GetListView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView;
            var currentItem = this.Items[position];

            // Reuses a recycled row when one is given. Every text field below is reassigned, so a
            // reused row never keeps another material's text.
            if (view == null)
            {
                view = base.Context.LayoutInflater.Inflate(Resource.Layout.Row_Materials, null);
            }

            view.FindViewById<TextView>(Resource.Id.TextItemCode).Text = currentItem.ItemCode;
            view.FindViewById<TextView>(Resource.Id.TextItemName).Text = currentItem.ItemName;
            // Shows the stored UI strings filled by RefreshUIFieldsOfMaterial, not the raw
            // quantities, so a row stays stale until those are recomputed.
            view.FindViewById<TextView>(Resource.Id.TextUIQuantityUsage).Text = currentItem.UIQuantityUsage;
            view.FindViewById<TextView>(Resource.Id.TextUIState).Text = currentItem.UIState;
            view.FindViewById<TextView>(Resource.Id.TextUIOrigin).Text = currentItem.UIOrigin;
            view.FindViewById<TextView>(Resource.Id.TextUISource).Text = currentItem.UISource;
            view.FindViewById<TextView>(Resource.Id.TextUIWarehouse).Text = currentItem.UIWarehouse;
            
            return view;
        }

        /// <summary>
        /// Linear search by ItemCode rather than by reference; when two rows share a code, the
        /// first one's index is returned, and -1 means no match.
        /// </summary>
        public int IndexOf(JobMaterial material)
        {
            int index = 0;
            foreach (var s in this.Items)
            {
                if (material.ItemCode == s.ItemCode)
                    return index;
                index++;
            }
            return -1;
        }
    }
}
