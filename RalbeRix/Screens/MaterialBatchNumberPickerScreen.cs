/*
 * Lets the user pick batches of a job material and a quantity for each, showing the batches in a
 * sortable list along with a selected quantity and a total quantity. Scans, quantity entries, row
 * selections and navigation are forwarded to an events object created in OnCreate via
 * AL.GetMaterialBatchNumberPickerEvents, which drives the screen back through the public setters.
 * SetListDataSource installs a MaterialBatchNumbersAdapter over the given list. Sorting, row
 * selection and SelectSerialBatchItem all cast the list's adapter to that type, so the data source
 * must be set before any of them run. The adapter draws one row per batch and finds batches by
 * their Number.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using BradeRex;
using BXMobileClientFramework.Widgets;

using EventInterfaces=NorreRio.EventInterfaces;
using Resource=RalbeRix.Resource;
using AL=NorreRio.AppLogic;
using NorreRio.Screens;
using BXMobileClientFramework;
using RalbeRix.Services;

namespace RalbeRix.Screens
{
    [Activity(Theme = "@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustResize, Icon="@drawable/icon")]
    public class MaterialBatchNumberPickerScreen : MWActivityBase, IMaterialBatchNumberPickerScreen
    {
        protected new EventInterfaces.IMaterialBatchNumberPickerEvents ScreenEvents
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the same list instance that SetListDataSource hands to the adapter, so this
        /// property and the adapter refer to one collection.
        /// </summary>
        protected List<SerialBatchNumber> DataBatches
        {
            get;
            set;
        }

        #region UI controls
        private TextView TextItem
        {
            get;
            set;
        }

        private BXEditText TextBatch
        {
            get;
            set;
        }

        private BXEditText TextBatchQuantity
        {
            get;
            set;
        }

        private BXButton ButtonAdd
        {
            get;
            set;
        }

        private BXButton ButtonUpdate
        {
            get;
            set;
        }

        private BXListView ListBatches
        {
            get;
            set;
        }

        private BXListViewHeader ListHeader
        {
            get;
            set;
        }

        private TextView TextCompletedQty
        {
            get;
            set;
        }

        private TextView TextCompletedTotalQty
        {
            get;
            set;
        }

        private BXButton ButtonBack
        {
            get;
            set;
        }

        private BXButton ButtonNext
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Controls are cached and configured first, every handler is attached next, and OnLoad is
        /// raised last, so the events object can call any setter during loading.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Screen_MaterialBatchNumberPicker);
            ScreenEvents = AL.GetMaterialBatchNumberPickerEvents(this);
            TextItem =              FindViewById<TextView>(Resource.Id.TextItem);
            TextBatch =             FindViewById<BXEditText>(Resource.Id.TextBatch);
            TextBatchQuantity =     FindViewById<BXEditText>(Resource.Id.TextBatchQuantity);
            // Set right after lookup and before any handler is attached, so the field is typed as
            // a quantity before the user can enter a value.
            TextBatchQuantity.ValueType = Types.Quantity;
            ButtonAdd =             FindViewById<BXButton>(Resource.Id.ButtonAdd);
            ButtonUpdate =          FindViewById<BXButton>(Resource.Id.ButtonUpdate);
            ListHeader =            FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
            ListBatches =           FindViewById<BXListView>(Resource.Id.ListBatches);
            // The header is attached to the list before its sorting events are wired, because the
            // sort handler reads IsAscending and SelectedSortingMethod from the list.
            ListBatches.Header =    ListHeader;
            TextCompletedQty =      FindViewById<TextView>(Resource.Id.TextCompletedQty);
            TextCompletedTotalQty = FindViewById<TextView>(Resource.Id.TextCompletedTotalQty);
            ButtonBack =            FindViewById<BXButton>(RalbeRix.Resource.Id.ButtonBack);
            ButtonNext =            FindViewById<BXButton>(RalbeRix.Resource.Id.ButtonNext);
            TextBatch.Validate +=                   new EventHandler(TextBatch_Validate);
            ButtonAdd.Click +=                      new EventHandler(ButtonAdd_Click);
            ButtonUpdate.Click +=                   new EventHandler(ButtonUpdate_Click);
            ListBatches.SelectedChanged +=          new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs>(ListBatches_SelectedChanged);
            ListHeader.IndicatorClick +=            new EventHandler(ListHeader_SortingChanged);
            ListHeader.ItemSelected +=              new EventHandler(ListHeader_SortingChanged);
            ButtonBack.Click +=                     new EventHandler(ButtonBack_Click);
            ButtonNext.Click +=                     new EventHandler(ButtonNext_Click);
            ScreenEvents.OnLoad();
        }

        #region MWActivityBase members

        protected override string Caption
        {
            get { return GetText(Resource.String.MaterialBatchNumberPicker); }
        }

        public override int FocusOnActivate
        {
            get
            {
                return Resource.Id.TextItem;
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
        /// Up navigation raises the same cancel event as the back button.
        /// </summary>
        protected override void OnUpActionPressed()
        {
            ScreenEvents.OnCancelPressed();
        }
        #endregion

        #region events of ListHeader

        /// <summary>
        /// Both header events arrive here, and the adapter re-sorts its items using the list's
        /// current direction and sorting method. If no MaterialBatchNumbersAdapter is installed
        /// yet, the as-cast yields null and the call throws NullReferenceException.
        /// </summary>
        private void ListHeader_SortingChanged(object sender, EventArgs e)
        {
            (ListBatches.Adapter as MaterialBatchNumbersAdapter).SortItems(ListBatches.IsAscending, ListBatches.SelectedSortingMethod);
        }
        #endregion

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ScreenEvents.OnUnload();
        }

        private void ButtonNext_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnProcessSelectedNumbers();
        }

        private void ButtonBack_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnCancelPressed();
        }

        private void ListBatches_SelectedChanged(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes the adapter, so the batch passed on is the one in that row under
            // the current sort order.
            ScreenEvents.OnSelectBatchNumber((ListBatches.Adapter as MaterialBatchNumbersAdapter)[e.Position]);
        }

        private void ButtonUpdate_Click(object sender, EventArgs e)
        {
            // When ValueAsDecimal is null, 0 is sent. ButtonAdd_Click below treats an empty value
            // the same way.
            ScreenEvents.OnUpdateQuantity(TextBatchQuantity.ValueAsDecimal ?? 0);
        }

        private void ButtonAdd_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnAddQuantity(TextBatchQuantity.ValueAsDecimal ?? 0);
        }

        /// <summary>
        /// Each validation sends the field's text as it stands, including an empty string.
        /// </summary>
        private void TextBatch_Validate(object sender, EventArgs e)
        {
            ScreenEvents.OnBatchNumberScanned(TextBatch.Text);
        }
        #region IMaterialBatchNumberPickerScreen members
        public void ClearBatchNumberField()
        {
            TextBatch.Text = "";
        }

        public void FocusOnBatchNumberField()
        {
            TextBatch.RequestFocus();
        }

        public void ClearBatchQuantityField()
        {
            TextBatchQuantity.Text = "";
        }

        public void FocusOnBatchQuantityField()
        {
            TextBatchQuantity.RequestFocus();
        }

        public void SetBatchQuantityField(decimal quantity)
        {
            TextBatchQuantity.ValueAsDecimal = quantity;
        }

        /// <summary>
        /// Both quantities are formatted as quantities with the same unit appended after a space.
        /// </summary>
        public void UpdateQuantityFields(decimal selectedQuantity, decimal totalQuantity, string uom)
        {
            TextCompletedQty.Text = selectedQuantity.ToUIString(BXMobileClientFramework.Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
            TextCompletedTotalQty.Text = totalQuantity.ToUIString(BXMobileClientFramework.Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
        }

        /// <summary>
        /// The row is found by batch Number rather than by reference, and OnSelectBatchNumber then
        /// receives the item passed in, not the list's element with that Number. If no row matches,
        /// IndexOf returns -1 and SetSelection receives -1.
        /// </summary>
        public void SelectSerialBatchItem(SerialBatchNumber item)
        {
            ListBatches.SetSelection((ListBatches.Adapter as MaterialBatchNumbersAdapter).IndexOf(item));
            ScreenEvents.OnSelectBatchNumber(item);
        }

        public void CloseScreen()
        {
            Close();
        }

        public void DisableControlsInViewMode()
        {
            // Not supported and not needed
        }

        /// <summary>
        /// Builds a new adapter on each call, so the list redraws from the new data.
        /// materialBatches is not read.
        /// </summary>
        public void SetListDataSource(List<SerialBatchNumber> dataSource, List<JobSerialBatch> materialBatches)
        {
            this.DataBatches = dataSource;
            this.ListBatches.Adapter = new MaterialBatchNumbersAdapter(this, DataBatches, ListBatches);
        }

        public void SetInformationTextBoxes(JobMaterial material)
        {
            TextItem.Text = BXMobileClientFramework.Utility.AddDetailsToText(material.ItemCode, material.ItemName);
        }
        #endregion

    }

    /// <summary>
    /// Draws each SerialBatchNumber as a row of batch number, selected quantity, warehouse and
    /// available quantity, and locates items by Number for selection.
    /// </summary>
    public class MaterialBatchNumbersAdapter : BXListViewAdapter<SerialBatchNumber>
    {
        public MaterialBatchNumbersAdapter(Activity context, List<SerialBatchNumber> items, BXListView listView) : 
            base(context, items, listView) { }

        /// <summary>
        /// A recycled convertView is reused and a new row is inflated only when it is null. Every
        /// text view is overwritten on each call, so a reused row never keeps the previous item's
        /// values. Quantities use plain decimal.ToString, so 12.50m shows as 12.50 in the current
        /// culture's format.
        /// </summary>
        public override View GetListView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            SerialBatchNumber item = Items[position];
            if (view == null)
                view = Context.LayoutInflater.Inflate(Resource.Layout.Row_MaterialBatchNumbers, null);
            view.FindViewById<TextView>(Resource.Id.TextBatchNumber).Text = item.Number;
            view.FindViewById<TextView>(Resource.Id.TextQuantity).Text = item.SelectedQuantity.ToString();
            view.FindViewById<TextView>(Resource.Id.TextWarehouse).Text = item.Warehouse;
            view.FindViewById<TextView>(Resource.Id.TextAvailableQuantity).Text = item.AvailableQuantity.ToString();
            return view;
        }

        /// <summary>
        /// Linear search comparing Number strings by value that returns the first match. With
        /// batches numbered B1, B2, B2, a search for B2 gives 1, and a Number not in the list gives
        /// -1.
        /// </summary>
        public int IndexOf(SerialBatchNumber batch)
        {
            int i = 0;
            foreach (SerialBatchNumber b in Items)
            {
                if (batch.Number == b.Number)
                    return i;
                i++;
            }

            return -1;
        }
    }
}
