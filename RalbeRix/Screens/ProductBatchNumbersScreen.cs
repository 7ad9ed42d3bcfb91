/*
 * A thin Android activity for entering batch numbers and quantities against a job, backed by an
 * IProductBatchNumbersEvents object that OnCreate gets from AL. Scans, Add, Update, Delete, Done,
 * Cancel and row taps are passed to that object, and it drives the screen back through the
 * IProductBatchNumbersScreen methods. Header sorting is the one action handled locally, by the
 * adapter. The JobSerialBatch list belongs to the caller and arrives through SetListDataSource.
 * The add, remove and refresh methods only redraw, so the caller must change that same list first.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;
using Android.App;

using BXMobileClientFramework;
using BXMobileClientFramework.Widgets;

using NorreRio.EventInterfaces;
using NorreRio.Screens;
using RalbeRix;

using BradeRex;

namespace RalbeRix.Screens
{
	[Activity(Theme="@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, Icon = "@drawable/icon")]
	public class ProductBatchNumbersScreen : MWActivityBase, IProductBatchNumbersScreen
	{
		#region Controls

		protected IProductBatchNumbersEvents ScreenEvents { get; set; }
		protected List<JobSerialBatch> DataBatches { get; set; }

		private TextView TextProductionOrder { get; set; }
		private TextView TextResource { get; set; }
		private BXEditText TextBatch { get; set; }
		private BXEditText TextBatchQuantity { get; set; }

		private BXButton ButtonAdd { get; set; }
		private BXButton ButtonUpdate { get; set; }

		private BXListView ListBatches { get; set; }
		private BXListViewHeader ListHeader { get; set; }

		private TextView TextCompletedQty { get; set; }
		private TextView TextCompletedTotalQty { get; set; }

		private BXButton ButtonBack { get; set; }
		private BXButton ButtonNext { get; set; }
		private BXButton ButtonDelete { get; set; }
		
		#endregion

		#region Activity Events

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Screen_ProductBatchNumber);

			// Assigned before any handler is attached and before OnLoad, because every handler and
			// interface method dereferences ScreenEvents.
			ScreenEvents = AL.GetProductBatchNumbersEvents(this);

			TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);
			TextResource = FindViewById<TextView>(Resource.Id.TextResource);
			TextBatch = FindViewById<BXEditText>(Resource.Id.TextBatch);
			TextBatchQuantity = FindViewById<BXEditText>(Resource.Id.TextBatchQuantity);
			// Marks the field as a quantity so that Add and Update can read it through
			// ValueAsDecimal.
			TextBatchQuantity.ValueType = Types.Quantity;

			ButtonAdd = FindViewById<BXButton>(Resource.Id.ButtonAdd);
			ButtonUpdate = FindViewById<BXButton>(Resource.Id.ButtonUpdate);
			ListHeader = FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
			ListBatches = FindViewById<BXListView>(Resource.Id.ListBatches);
			// Linking the header to the list lets ListHeader_SortingChanged read the chosen order
			// back through ListBatches.IsAscending and SelectedSortingMethod.
			ListBatches.Header = ListHeader;
			TextCompletedQty = FindViewById<TextView>(Resource.Id.TextCompletedQty);
			TextCompletedTotalQty = FindViewById<TextView>(Resource.Id.TextCompletedTotalQty);
			ButtonBack = FindViewById<BXButton>(Resource.Id.ButtonBack);
			ButtonNext = FindViewById<BXButton>(Resource.Id.ButtonNext);
			ButtonDelete = FindViewById<BXButton>(Resource.Id.ButtonDelete);
			
			TextBatch.Validate += TextBatch_Validate;

			ButtonAdd.Click += ButtonAdd_Click;
			ButtonUpdate.Click += ButtonUpdate_Click;

			ListBatches.SelectedChanged += ListBatches_SelectedChanged;

			ListHeader.IndicatorClick += ListHeader_SortingChanged;
			ListHeader.ItemSelected += ListHeader_SortingChanged;

			ButtonBack.Click += ButtonBack_Click;
			ButtonNext.Click += ButtonNext_Click;
			ButtonDelete.Click += ButtonDelete_Click;

			// Called last, once every control is found and wired, so the events object can call
			// back into SetListDataSource or SetInformationTextBoxes during load.
			ScreenEvents.OnLoad();
		}

		protected override string Caption
		{
			get
			{
				return GetText(Resource.String.ProductBatchNumbers);
			}
		}

		public override int FocusOnActivate
		{
			get
			{
				return Resource.Id.TextBatch;
			}
		}

		protected override bool AllowUpAction { get { return true; } }
		protected override void OnUpActionPressed()
		{
			ScreenEvents.OnCancelPressed();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Both header events land here, and the sort is applied straight on the adapter without
		/// telling ScreenEvents.
		/// </summary>
		void ListHeader_SortingChanged(object sender, EventArgs e)
		{			
			(ListBatches.Adapter as ProductBatchNumbersAdapter).SortItems(ListBatches.IsAscending, ListBatches.SelectedSortingMethod);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScreenEvents.OnUnload();
		}

		private void ButtonUpdate_Click(object sender, EventArgs e)
		{
			// A null ValueAsDecimal is sent as 0, so the events object always gets a number; Add
			// does the same.
			ScreenEvents.OnUpdatePressed(TextBatchQuantity.ValueAsDecimal ?? 0);
		}

		private void ButtonDelete_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnDeletePressed();
		}

		private void ButtonNext_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnDonePressed();
		}

		private void ButtonBack_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnCancelPressed();
		}

		private void ListBatches_SelectedChanged(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The item is taken from the adapter at the tapped position, so it matches the row as
			// currently shown.
			ScreenEvents.OnSetSelectedItem((ListBatches.Adapter as ProductBatchNumbersAdapter)[e.Position]);
		}

		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnAddPressed(TextBatchQuantity.ValueAsDecimal ?? 0);
		}

		private void TextBatch_Validate(object sender, EventArgs e)
		{
			// The raw field text is passed on unchanged; any checking is left to the events
			// object.
			ScreenEvents.OnBatchNumberScanned(TextBatch.Text);
		}

		#endregion

		#region IProductBatchNumbersScreen Implementation

		public void ClearBatchNumberField()
		{
			TextBatch.Text = "";
		}

		public void FocusOnBatchNumberField()
		{
			TextBatch.RequestFocus();
		}

		/// <summary>
		/// Finds the row whose batch number matches item and reports it as selected, just as a tap
		/// would; with no match, IndexOf gives -1 and that goes to SetSelection.
		/// </summary>
		public void SelectSerialBatchItem(JobSerialBatch item)
		{
			ListBatches.SetSelection((ListBatches.Adapter as ProductBatchNumbersAdapter).IndexOf(item));
			ScreenEvents.OnSetSelectedItem(item);
		}

		public void CloseScreen()
		{
			Close();
		}

		/// <summary>
		/// The item argument is not used: the list given to SetListDataSource must already hold the
		/// change, and the adapter only redraws from it.
		/// </summary>
		public void AddBatchNumberItem(JobSerialBatch item)
		{
			(ListBatches.Adapter as ProductBatchNumbersAdapter).NotifyDataSetChanged();
		}

		/// <summary>
		/// Like AddBatchNumberItem, the caller must already have removed the item from the shared
		/// list.
		/// </summary>
		public void RemoveBatchNumberItem(JobSerialBatch item)
		{
			(ListBatches.Adapter as ProductBatchNumbersAdapter).NotifyDataSetChanged();
		}

		public void RefreshBatchNumberItem(JobSerialBatch item)
		{
			(ListBatches.Adapter as ProductBatchNumbersAdapter).NotifyDataSetChanged();
		}

		public void ClearBatchQuantityField()
		{
			TextBatchQuantity.Text = "";
		}

		public void FocusOnBatchQuantityField()
		{
			TextBatchQuantity.RequestFocus();
		}

		public void UpdateQuantityFields(decimal completedQuantity, decimal totalCompletedQuantity, string uom)
		{
			TextCompletedQty.Text = Utility.ToUIString(completedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
			TextCompletedTotalQty.Text = Utility.ToUIString(totalCompletedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
		}

		public void DisableControlsInViewMode()
		{
		}

		/// <summary>
		/// Keeps a reference to the caller's list and builds a fresh adapter on it each call; later
		/// redraws read this same list.
		/// </summary>
		public void SetListDataSource(List<BradeRex.JobSerialBatch> dataSource)
		{
			DataBatches = dataSource;
			ListBatches.Adapter = new ProductBatchNumbersAdapter(this, DataBatches, ListBatches);
		}

		public void SetInformationTextBoxes(Job job)
		{
			// Gives "#", then the formatted document number, a space, and the product code joined
			// with its name by AddDetailsToText.
			TextProductionOrder.Text = "#" + Utility.ToUIString(job.ProductionOrderDocNum) + " " + Utility.AddDetailsToText(job.ProductCode, job.ProductName);
			TextResource.Text = Utility.AddDetailsToText(job.ProductionOrderResourceID, job.ResourceCode + " - " + job.ResourceName);
		}

		/// <summary>
		/// messageBoxId is ignored, so every answer on this screen goes to OnUpdateBatchQty with
		/// the pressed button.
		/// </summary>
		public void SetMessageBoxAnswer(int button, string messageBoxId)
		{
			ScreenEvents.OnUpdateBatchQty(button);
		}

		#endregion
	}

	/// <summary>
	/// List adapter that shows one row per JobSerialBatch with its batch number and quantity.
	/// </summary>
	public class ProductBatchNumbersAdapter : BXListViewAdapter<JobSerialBatch>
	{
		public ProductBatchNumbersAdapter(Activity context, List<JobSerialBatch> items, BXListView listView) : base(context, items, listView) { }

		public override View GetListView(int position, View convertView, ViewGroup parent)
		{
			// Android passes a recycled row in convertView when it has one; a new row is inflated
			// only when it is null. Both texts are written on every call, so a reused row shows no
			// stale values.
			View view = convertView;
			JobSerialBatch jobserialbatch = Items[position];
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate(Resource.Layout.Row_ProductBatchNumbers, null);
			}
			view.FindViewById<TextView>(Resource.Id.TextBatchNumber).Text = jobserialbatch.SerialBatchNumber;
			// Plain ToString is used here, unlike the Utility quantity formatting used for the
			// totals.
			view.FindViewById<TextView>(Resource.Id.TextQuantity).Text = jobserialbatch.Quantity.ToString();
			return view;
		}

		/// <summary>
		/// Returns the position in Items of the first entry with the same batch number, using
		/// case-sensitive string equality, or -1 if there is none; for numbers A, B, B, IndexOf(B)
		/// is 1.
		/// </summary>
		public int IndexOf(JobSerialBatch batch)
		{
			int i = 0;
			foreach (JobSerialBatch b in Items)
			{
				if (batch.SerialBatchNumber == b.SerialBatchNumber)
					return i;
				++i;
			}
			return -1;
		}
	}


}
