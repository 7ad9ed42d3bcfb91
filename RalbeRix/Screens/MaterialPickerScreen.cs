/*
 * Lets the user pick a material from a list and enter or choose a warehouse. On creation the
 * screen looks up its widgets and hands itself to the app logic to get an events object. Warehouse
 * entry, chooser clicks, row taps and back presses are forwarded to that object, while header sort
 * changes go straight to the adapter. The events object can drive the screen back through its
 * public methods, filling the warehouse code, binding the item list and closing.
 * MaterialPickerAdapter renders each Item row, and the explicit interface members forward to the
 * base activity.
 */
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AppLogicBaseCustomization;
using AppLogicBaseInterfaces;
using NorreRio;
using NorreRio.EventInterfaces;
using NorreRio.Screens;
using RalbeRix.Screens;
using BradeRex;
using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;

namespace RalbeRix.Screens
{
    [Activity(WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, Theme = "@style/theme_default", Label = "", Icon = "@drawable/icon")]
    public class MaterialPickerScreen : MWActivityBase, IMaterialPickerScreen, IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices, NorreRio.Screens.IChooserParent
    {
        /// <summary>
        /// Logic object set in OnCreate with this screen as its view; every handler except sorting
        /// calls into it.
        /// </summary>
        protected NorreRio.EventInterfaces.IMaterialPickerEvents ScreenEvents { get; set; }

        private BXMobileClientFramework.Widgets.BXEditText TextWarehouse { get; set; }
        private BXMobileClientFramework.Widgets.BXListView ListMaterials { get; set; }
        private BXMobileClientFramework.Widgets.BXListViewHeader ListHeader { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonBack { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before the FindViewById lookups below, or they find nothing.
            this.SetContentView(Resource.Layout.Screen_MaterialPicker);

            // Obtained before any handler is attached and before OnLoad, since each handler
            // dereferences ScreenEvents.
            this.ScreenEvents = this.AL.GetMaterialPickerEvents(this);

            this.TextWarehouse = this.FindViewById<BXEditText>(Resource.Id.TextWarehouse);
            // Turns on the chooser trigger of the warehouse field, which is what raises CFLClicked
            // handled below.
            this.TextWarehouse.IsCFLEnabled = true;

            this.ListHeader = this.FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
            this.ListMaterials = this.FindViewById<BXListView>(Resource.Id.ListMaterials);
            // The sort handler later reads IsAscending and SelectedSortingMethod from this list,
            // whose header is linked here.
            this.ListMaterials.Header = this.ListHeader;

            this.ButtonBack = this.FindViewById<BXButton>(Resource.Id.ButtonBack);

            this.TextWarehouse.CFLClicked += new EventHandler(TextWarehouse_CFLClicked);
            this.TextWarehouse.Validate += new EventHandler(TextWarehouse_Validate);
            this.ButtonBack.Click += new EventHandler(ButtonBack_Click);
            this.ListMaterials.SelectedChanged += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(ListMaterials_SelectedChanged);
            this.ListHeader.IndicatorClick += new EventHandler(this.ListHeader_SortingChanged);
            this.ListHeader.ItemSelected += new EventHandler(this.ListHeader_SortingChanged);

            // Called last, so anything the logic does on load can call back into a fully wired
            // screen.
            this.ScreenEvents.OnLoad();
        }

        protected override string Caption
        {
            get { return this.GetString(Resource.String.ItemPicker); }
        }

        public override int FocusOnActivate
        {
            get { return Resource.Id.TextWarehouse; }
        }

        //= = = = = User interface events = = = = = = =

        protected override bool AllowUpAction
        {
            get { return true; }
        }

        protected override void OnUpActionPressed()
        {
            this.ScreenEvents.OnCancelPressed();
        }

        /// <summary>
        /// Both a click on the sort indicator and a new sort column land here. The adapter re-sorts
        /// by the list's current direction and method, without going through the events object.
        /// </summary>
        private void ListHeader_SortingChanged(object sender, EventArgs e)
        {
            (this.ListMaterials.Adapter as MaterialPickerAdapter).SortItems(this.ListMaterials.IsAscending, this.ListMaterials.SelectedSortingMethod);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // The logic is told to unload only after the base teardown has run.
            this.ScreenEvents.OnUnload();
        }

        private void ListMaterials_SelectedChanged(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // A tap first reports the Item itself and then its Code as an add request, in that
            // order, so the logic sees the selection before the add.
            this.ScreenEvents.OnMaterialSelect((this.ListMaterials.Adapter as MaterialPickerAdapter)[e.Position]);
            this.ScreenEvents.OnAddPressed((this.ListMaterials.Adapter as MaterialPickerAdapter)[e.Position].Code);
        }
        
        private void TextWarehouse_CFLClicked(object sender, EventArgs e)
        {
            this.ScreenEvents.OnWarehouseCFLClicked();
        }

        private void TextWarehouse_Validate(object sender, EventArgs e)
        {
            // The raw field text goes to OnTextWarehouseScanned, the same entry point a chooser
            // pick uses in OnItemReceivedFromChooser.
            this.ScreenEvents.OnTextWarehouseScanned(this.TextWarehouse.Text);
        }

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnCancelPressed();
        }

        //= = = = = Public stuff = = = = = = =

        public void FillWarehouseField(Warehouse wh)
        {
            // A null warehouse clears the field to an empty string instead of leaving the previous
            // code.
            if (wh != null)
                this.TextWarehouse.Text = wh.Code;
            else
                this.TextWarehouse.Text = "";
        }

        public void FocusOnWarehouseField()
        {
            this.TextWarehouse.RequestFocus();
        }

        public void CloseScreen()
        {
            this.Close();
        }

        public void SetListDataSource(System.Collections.Generic.List<Item> items)
        {
            // Each call replaces the adapter, so later sort and tap handlers work on this new
            // list.
            this.ListMaterials.Adapter = new MaterialPickerAdapter(this, items, this.ListMaterials);
        }

        public void ClearFocusedItem()
        {
            this.ListMaterials.ClearFocus();
        }

        public void OnItemReceivedFromChooser(string id, object item)
        {
            // The chooser result is treated as a Warehouse, and only its Code is passed on,
            // joining the same path as a validated warehouse field.
            this.ScreenEvents.OnTextWarehouseScanned((item as Warehouse).Code);
        }
        #region Generated Xamarin Code
        /// <summary>
        /// Explicit interface members forward to the base activity, so callers holding the screen
        /// through IBXMWScreenBase or IMScreenServices reach the base behaviour.
        /// </summary>
        void IBXMWScreenBase.Close() {
          base.Close();
        }
        
        /// <summary>
        /// Returns the runtime type of the screen through the base call.
        /// </summary>
        System.Type IBXMWScreenBase.GetType() {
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
    /// Row builder for Item lists; SortItems and the position indexer used by the screen come from
    /// the base adapter.
    /// </summary>
    public class MaterialPickerAdapter : BXListViewAdapter<Item>
    {
        public MaterialPickerAdapter(Activity context, System.Collections.Generic.List<Item> items, BXListView listView)
            : base(context, items, listView)
        {
        }

        public override Android.Views.View GetListView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView;
            var currentItem = this.Items[position];

            // Android recycles row views: a new row is inflated only when none is offered, and
            // every field below is set each time so a reused row never shows the previous item.
            if (view == null)
            {
                view = base.Context.LayoutInflater.Inflate(Resource.Layout.Row_MaterialPicker, null);
            }

            view.FindViewById<ImageView>(Resource.Id.ImageMaterial).SetImageResource(Resource.Drawable.picker_material);
            view.FindViewById<TextView>(Resource.Id.TextItemCode).Text = currentItem.Code;
            view.FindViewById<TextView>(Resource.Id.TextItemName).Text = currentItem.Name;
            // Stock and unit are joined with one space, so InStock 12 with UoM pcs shows as 12
            // pcs.
            view.FindViewById<TextView>(Resource.Id.TextItemInStock).Text = currentItem.InStock.ToString() + " " + currentItem.UoM;
            
            return view;
        }
    }
}
