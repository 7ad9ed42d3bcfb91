/*
 * Runs an Android activity for recording by-product quantities on a job. OnCreate binds the
 * widgets, attaches handlers and signals load, and user actions are forwarded to ScreenEvents with
 * field contents read as plain values. The event object drives the screen back through the public
 * methods, mainly SetListDataSource, which formats each product's completed-of-planned text and
 * builds a new ByProductsAdapter. Handlers that reach the adapter through ListByProducts.Adapter
 * expect SetListDataSource to have run already.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AppLogicBaseCustomization;
using AppLogicBaseInterfaces;
using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;
using NorreRio;
using EldeLin;
using RalbeRix.Services;
using NorreRio.Screens;
using BradeRex;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace RalbeRix.Screens
{
    [Activity(Label = "", Theme = "@style/theme_default", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden, Icon = "@drawable/icon")]
    public partial class ByProductsScreen : MWActivityBase, IByProductsScreen, NorreRio.Screens.IBXMWScreenBase, IMScreenServices, IMScreenCustomizationServices
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Screen_ByProducts);
            ScreenEvents = AL.GetByProductsEvents(this);
            
            TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);

            TextResource = FindViewById<TextView>(Resource.Id.TextResource);

            TextProduct = FindViewById<BXEditText>(Resource.Id.TextProduct);
            
            TextQuantity = FindViewById<BXEditText>(Resource.Id.TextQuantity);
            TextQuantity.ValueType = Types.Quantity;

            ButtonAdd = FindViewById<BXButton>(Resource.Id.ButtonAdd);

            ButtonUpdate = FindViewById<BXButton>(Resource.Id.ButtonUpdate);

            ListHeader = FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
            ListByProducts = FindViewById<BXListView>(Resource.Id.ListByProducts);
            // The header is attached to the list; sorting events from the header are handled below
            // by re-sorting the list's adapter.
            ListByProducts.Header = ListHeader;

            ButtonBack = FindViewById<BXButton>(Resource.Id.ButtonBack);
            ButtonNext = FindViewById<BXButton>(Resource.Id.ButtonNext);

            ButtonSerialBatch = FindViewById<BXButton>(Resource.Id.ButtonSerialBatch);

            TextProduct.Validate += TextProduct_Validate;
            ButtonAdd.Click += ButtonAdd_Click;
            ButtonUpdate.Click += ButtonUpdate_Click;

            ListByProducts.SelectedChanged += ListByProducts_SelectedChanged;
            // Both clicking the sort indicator and choosing a sort entry re-sort using the list's
            // current direction and method.
            ListHeader.IndicatorClick += ListHeader_SortingChanged;
            ListHeader.ItemSelected += ListHeader_SortingChanged;
            
            ButtonBack.Click += ButtonBack_Click;
            ButtonNext.Click += ButtonNext_Click;

            ButtonSerialBatch.Click += ButtonSerialBatch_Click;

            ScreenEvents.OnLoad();
        }

        protected override string Caption
        {
            get
            {
                return GetString(Resource.String.ByProducts);
            }

        }

        /// <summary>
        /// Focus starts on the product code field, ready for a scan or typed entry.
        /// </summary>
        public override int FocusOnActivate
        {
            get
            {
                return Resource.Id.TextProduct;
            }
        }

        protected override bool AllowUpAction
        {
            get 
            {
                return true;
            }
        }

        protected override void OnUpActionPressed() 
        {
            ScreenEvents.OnCancelPressed();
        }

        protected override void OnDestroy()
        {
            // The base teardown runs first, then the event object is told of the unload.
            base.OnDestroy();
            ScreenEvents.OnUnload();
        }

        void ListHeader_SortingChanged(object sender, EventArgs e)
        {
            (ListByProducts.Adapter as ByProductsAdapter).SortItems(ListByProducts.IsAscending, ListByProducts.SelectedSortingMethod);
        }

        void ButtonSerialBatch_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnSerialBatchPressed();
        }

        void ButtonNext_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnDonePressed();
        }

        void ButtonBack_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnCancelPressed();
        }

        /// <summary>
        /// The clicked row position indexes the adapter's item, which is passed on as the focused
        /// product.
        /// </summary>
        void ListByProducts_SelectedChanged(object sender, AdapterView.ItemClickEventArgs e)
        {
            ScreenEvents.OnFocusedProductChanged((ListByProducts.Adapter as ByProductsAdapter)[e.Position]);
        }

        /// <summary>
        /// Update and Add send the quantity field, with an empty field read as 0; which product
        /// they apply to is left to the event object.
        /// </summary>
        void ButtonUpdate_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnUpdateSelectedItem(TextQuantity.ValueAsDecimal ?? 0);
        }

        void ButtonAdd_Click(object sender, EventArgs e)
        {
            ScreenEvents.OnAddSelectedItem(TextQuantity.ValueAsDecimal ?? 0);
        }

        /// <summary>
        /// The scanned or typed code is sent unchanged as text, including an empty string.
        /// </summary>
        void TextProduct_Validate(object sender, EventArgs e)
        {
            ScreenEvents.OnTextProductScanned(TextProduct.Text);
        }

        /// <summary>
        /// Selects the product's row, matched by code through IndexOf, and then reports the product
        /// as focused just as a user click would.
        /// </summary>
        public void SelectProduct(JobProduct product)
        {
            ListByProducts.SetSelection((ListByProducts.Adapter as ByProductsAdapter).IndexOf(product));
            ScreenEvents.OnFocusedProductChanged(product);
        }

        public void ClearProductCodeField()
        {
            TextProduct.Text = "";
        }

        public void FocusOnProductCodeField()
        {
            TextProduct.RequestFocus();
        }

        /// <summary>
        /// Clears the field by setting its value to 0, not to empty text.
        /// </summary>
        public void ClearQuantityField()
        {
            TextQuantity.ValueAsDecimal = 0;
        }

        public void FocusOnQuantityfield()
        {
            TextQuantity.RequestFocus();
        }

        /// <summary>
        /// Rows are redrawn from the current items, so changes the event object made to the
        /// products become visible; UICompletedQuantity is not recomputed here.
        /// </summary>
        public void UpdateProductsOnScreen()
        {
            (ListByProducts.Adapter as ByProductsAdapter).NotifyDataSetChanged();
        }

        public void AddProductToJob(JobProduct newProduct)
        {
            (ListByProducts.Adapter as ByProductsAdapter).NotifyDataSetChanged();
        }

        public void SetProductCodeField(string productCode)
        {
            TextProduct.Text = productCode;
        }

        public void CloseScreen()
        {
            Close();
        }

        public void DisableControlsInViewMode()
        {
            
        }

        /// <summary>
        /// The order is required: each product's UICompletedQuantity is filled before the adapter
        /// is created, because the rows show that text. The new adapter replaces any earlier one.
        /// </summary>
        public void SetListDataSource(List<JobProduct> dataSource)
        {            
            DataByProducts = dataSource;
            DataByProducts.ForEach(RefreshByProductQuantity);
            ListByProducts.Adapter = new ByProductsAdapter(this, DataByProducts, ListByProducts);
        }

        /// <summary>
        /// Sets the two header lines: '#' plus the document number and the product code with its
        /// name, then the resource id with the resource code and name.
        /// </summary>
        public void SetInformationTextBoxes(Job job)
        {
            TextProductionOrder.Text = "#" + job.ProductionOrderDocNum.ToUIString() + " " + job.ProductCode.AddDetailsToText(job.ProductName);
            TextResource.Text = job.ProductionOrderResourceID.AddDetailsToText(job.ResourceCode + " - " + job.ResourceName);
        }

        /// <summary>
        /// Builds the completed-of-planned text, with the inventory unit appended only after the
        /// planned quantity.
        /// </summary>
        public void RefreshByProductQuantity(JobProduct prod)
        {
            prod.UICompletedQuantity = UIConnector.Me.TranslateText(Resource.String.QuantityOfPlanned, prod.CompletedQuantity.DecimalToUIString(Types.Quantity), prod.PlannedQuantity.DecimalToUIString(Types.Quantity, UoMAlignment.PostFixWithSpace, prod.InventoryUoM));
        }
    }
}
