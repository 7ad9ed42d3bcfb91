/*
 * Lets the user collect serial or batch numbers for one job material. The screen wires its serial
 * entry field, list, and Back, Next and Delete buttons to an events object obtained from the app
 * logic with this screen as its view. It shows the material's code and name, plus the selected and
 * total quantity. The events object feeds the screen through public methods that bind the list,
 * update the quantity labels, clear or focus the entry field and move the selection.
 * MaterialSerialNumbersAdapter renders each number with its warehouse and finds a row by number;
 * header sort changes re-sort the adapter directly.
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
    public class MaterialSerialNumberPickerScreen : MWActivityBase, IMaterialSerialNumberPickerScreen, IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        /// <summary>
        /// Created in OnCreate; every button press, entry and row tap is forwarded to it.
        /// </summary>
        protected NorreRio.EventInterfaces.IMaterialSerialNumberPickerEvents ScreenEvents { get; set; }

        /// <summary>
        /// Holds the same list reference that SetListDataSource hands to the adapter.
        /// </summary>
        protected List<SerialBatchNumber> DataSerials { get; set; }

        private TextView TextItem { get; set; }

        private BXMobileClientFramework.Widgets.BXEditText TextSerial { get; set; }
        private BXMobileClientFramework.Widgets.BXListView ListSerials { get; set; }
        private BXMobileClientFramework.Widgets.BXListViewHeader ListHeader { get; set; }
        private TextView TextCompletedQty { get; set; }
        private TextView TextCompletedTotalQty { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonBack { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonNext { get; set; }
        private BXMobileClientFramework.Widgets.BXButton ButtonDelete { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SetContentView(Resource.Layout.Screen_MaterialSerialNumberPicker);

            // Obtained before any handler is attached, since each handler calls into it.
            this.ScreenEvents = this.AL.GetMaterialSerialNumberPickerEvents(this);

            this.TextItem = this.FindViewById<TextView>(Resource.Id.TextItem);

            this.TextSerial = this.FindViewById<BXEditText>(Resource.Id.TextSerial);

            this.ListHeader = this.FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
            this.ListSerials = this.FindViewById<BXListView>(Resource.Id.ListSerials);
            // Linking the header here lets the sort handler read its direction and method from
            // this list.
            this.ListSerials.Header = this.ListHeader;

            this.TextCompletedQty = this.FindViewById<TextView>(Resource.Id.TextCompletedQty);
            this.TextCompletedTotalQty = this.FindViewById<TextView>(Resource.Id.TextCompletedTotalQty);

            this.ButtonBack = this.FindViewById<BXButton>(Resource.Id.ButtonBack);
            this.ButtonNext = this.FindViewById<BXButton>(Resource.Id.ButtonNext);
            this.ButtonDelete = this.FindViewById<BXButton>(Resource.Id.ButtonDelete);

            this.TextSerial.Validate += new EventHandler(TextSerial_Validate);
            this.ListSerials.SelectedChanged += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(ListSerials_SelectedChanged);
            this.ListHeader.IndicatorClick += new EventHandler(this.ListHeader_SortingChanged);
            this.ListHeader.ItemSelected += new EventHandler(this.ListHeader_SortingChanged);

            this.ButtonBack.Click += new EventHandler(ButtonBack_Click);
            this.ButtonNext.Click += new EventHandler(ButtonNext_Click);
            this.ButtonDelete.Click += new EventHandler(ButtonDelete_Click);

            // Called only after every widget and handler is in place, so the logic can call
            // straight back into the screen during load.
            this.ScreenEvents.OnLoad();
        }

        protected override string Caption
        {
            get { return this.GetString(Resource.String.MaterialSerialNumberPicker); }
        }

        public override int FocusOnActivate
        {
            get { return Resource.Id.TextItem; }
        }

        protected override bool AllowUpAction
        {
            get { return true; }
        }

        protected override void OnUpActionPressed()
        {
            this.ScreenEvents.OnCancelPressed();
        }

        /// <summary>
        /// Both header events re-sort the adapter by the list's current direction and method,
        /// without involving the events object.
        /// </summary>
        private void ListHeader_SortingChanged(object sender, EventArgs e)
        {
            (this.ListSerials.Adapter as MaterialSerialNumbersAdapter).SortItems(this.ListSerials.IsAscending, this.ListSerials.SelectedSortingMethod);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Unload is reported after the base teardown has run.
            this.ScreenEvents.OnUnload();
        }

        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnDeletePressed();
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnProcessSelectedNumbers();
        }

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            this.ScreenEvents.OnCancelPressed();
        }

        private void ListSerials_SelectedChanged(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // The SerialBatchNumber is read from the adapter at the tapped position, so it matches
            // the order shown after any sorting.
            this.ScreenEvents.OnSerialNumberSelect((this.ListSerials.Adapter as MaterialSerialNumbersAdapter)[e.Position]);
        }

        private void TextSerial_Validate(object sender, EventArgs e)
        {
            // The text is passed on as entered, with no trimming or check here; judging it is left
            // to the events object.
            this.ScreenEvents.OnSerialNumberScanned(this.TextSerial.Text);
        }

        public void ClearSerialNumberField()
        {
            this.TextSerial.Text = "";
        }

        public void FocusOnSerialNumberField()
        {
            this.TextSerial.RequestFocus();
        }

        public void UpdateQuantityFields(int selectedQuantity, int totalQuantity, string uom)
        {
            // Both counts are formatted as quantities, with uom passed under PostFixWithSpace
            // alignment, so the two labels read alike.
            this.TextCompletedQty.Text = Utility.ToUIString(selectedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
            this.TextCompletedTotalQty.Text = Utility.ToUIString(totalQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
        }
        
        /// <summary>
        /// Redraws the rows, moves the list selection to the item's row, and then reports the item
        /// to the events object, in that order, so the screen already shows the change when the
        /// logic reacts.
        /// </summary>
        public void SelectSerialBatchItem(SerialBatchNumber item)
        {
            (this.ListSerials.Adapter as MaterialSerialNumbersAdapter).NotifyDataSetChanged();
            // A null item selects -1. Otherwise the row is found by number, and an item not in the
            // list also yields -1.
            this.ListSerials.SetSelection(item == null ? -1 : (this.ListSerials.Adapter as MaterialSerialNumbersAdapter).IndexOf(item));
            // Reported even when item is null, so the logic learns that the selection was cleared.
            this.ScreenEvents.OnSerialNumberSelect(item);
        }
        
        public void CloseScreen()
        {
            this.Close();
        }

        public void DisableControlsInViewMode()
        {
        }

        public void SetListDataSource(List<SerialBatchNumber> serialItems)
        {
            DataSerials = serialItems;
            // A fresh adapter replaces any earlier one, so taps, sorting and IndexOf all work on
            // this list from now on.
            this.ListSerials.Adapter = new MaterialSerialNumbersAdapter(this, DataSerials, this.ListSerials);
        }

        public void SetInformationTextBoxes(JobMaterial currentMaterial)
        {
            // Shows the material's item code and name as one label through AddDetailsToText.
            this.TextItem.Text = Utility.AddDetailsToText(currentMaterial.ItemCode, currentMaterial.ItemName);
        }
        #region Generated Xamarin Code
        void IBXMWScreenBase.Close() {
          base.Close();
        }
        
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
    /// Row builder for SerialBatchNumber lists; sorting and the position indexer come from the base
    /// adapter.
    /// </summary>
    public class MaterialSerialNumbersAdapter : BXListViewAdapter<SerialBatchNumber>
    {
        public MaterialSerialNumbersAdapter(Activity context, System.Collections.Generic.List<SerialBatchNumber> items, BXListView listView)
            : base(context, items, listView)
        {
        }

        public override Android.Views.View GetListView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView;
            var currentItem = this.Items[position];

            // Reuses a recycled row when one is given. Both text fields are reassigned each time,
            // so a reused row shows the current number and warehouse.
            if (view == null)
            {
                view = base.Context.LayoutInflater.Inflate(Resource.Layout.Row_MaterialSerialNumbers, null);
            }


            view.FindViewById<TextView>(Resource.Id.TextSerialNumber).Text = currentItem.Number;
            view.FindViewById<TextView>(Resource.Id.TextWarehouse).Text = currentItem.Warehouse;
            return view;
        }

        /// <summary>
        /// Linear search by Number value rather than by reference, so a different object with the
        /// same number still matches. The first match wins, and -1 means none. With numbers S1, S2,
        /// S3 and a serial numbered S2, the loop returns 1.
        /// </summary>
        public int IndexOf(SerialBatchNumber serial)
        {
            int index = 0;
            foreach (var s in this.Items)
            {
                // serial is dereferenced on each pass, so it must not be null;
                // SelectSerialBatchItem checks for null before calling.
                if (serial.Number == s.Number)
                    return index;
                index++;
            }
            return -1;
        }
    }
}
