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

			SetContentView(Resource.Layout.ProductBatchNumbersScreen);

			ScreenEvents = AL.GetProductBatchNumbersEvents(this);

			TextProductionOrder = FindViewById<TextView>(Resource.Id.ProductBatchNumbers_TextProductionOrder);
			TextResource = FindViewById<TextView>(Resource.Id.ProductBatchNumbers_TextResource);
			TextBatch = FindViewById<BXEditText>(Resource.Id.ProductBatchNumbers_TextBatch);
			TextBatchQuantity = FindViewById<BXEditText>(Resource.Id.ProductBatchNumbers_TextBatchQuantity);
			TextBatchQuantity.ValueType = Types.Quantity;
			
			((BXEditText)TextBatchQuantity).ValueType = Types.Quantity;

			ButtonAdd = FindViewById<BXButton>(Resource.Id.ProductBatchNumbers_ButtonAdd);
			ButtonUpdate = FindViewById<BXButton>(Resource.Id.ProductBatchNumbers_ButtonUpdate);
			ListHeader = FindViewById<BXListViewHeader>(Resource.Id.BatchNumbersList_Header);
			ListBatches = FindViewById<BXListView>(Resource.Id.ProductBatchNumbers_ListBatches);
			ListBatches.Header = ListHeader;
			TextCompletedQty = FindViewById<TextView>(Resource.Id.ProductBatchNumbers_QtyCompleted);
			TextCompletedTotalQty = FindViewById<TextView>(Resource.Id.ProductBatchNumbers_QtyTotalCompleted);
			ButtonBack = FindViewById<BXButton>(Resource.Id.ProductBatchNumbers_ButtonBack);
			ButtonNext = FindViewById<BXButton>(Resource.Id.ProductBatchNumbers_ButtonNext);
			ButtonDelete = FindViewById<BXButton>(Resource.Id.ProductSerialNumbers_ButtonDelete);
			
			TextBatch.Validate += TextBatch_Validate;

			ButtonAdd.Click += ButtonAdd_Click;
			ButtonUpdate.Click += ButtonUpdate_Click;

			ListBatches.SelectedChanged += ListBatches_SelectedChanged;

			ListHeader.IndicatorClick += ListHeader_SortingChanged;
			ListHeader.ItemSelected += ListHeader_SortingChanged;

			ButtonBack.Click += ButtonBack_Click;
			ButtonNext.Click += ButtonNext_Click;
			ButtonDelete.Click += ButtonDelete_Click;

			ScreenEvents.OnLoad();
		}

		protected override string Caption
		{
			get
			{
				return GetText(Resource.String.ProductBatchNumbers_Caption);
			}
		}

		public override int FocusOnActivate
		{
			get
			{
				return Resource.Id.ProductBatchNumbers_TextBatch;
			}
		}

		protected override bool AllowUpAction { get { return true; } }
		protected override void OnUpActionPressed()
		{
			ScreenEvents.OnCancelPressed();
		}

		#endregion

		#region Event Handlers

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
			ScreenEvents.OnSetSelectedItem((ListBatches.Adapter as ProductBatchNumbersAdapter)[e.Position]);
		}

		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnAddPressed(TextBatchQuantity.ValueAsDecimal ?? 0);
		}

		private void TextBatch_Validate(object sender, EventArgs e)
		{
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

		public void SelectSerialBatchItem(JobSerialBatch item)
		{
			ListBatches.SetSelection((ListBatches.Adapter as ProductBatchNumbersAdapter).IndexOf(item));
			ScreenEvents.OnSetSelectedItem(item);
		}

		public void CloseScreen()
		{
			Close();
		}

		public void AddBatchNumberItem(JobSerialBatch item)
		{
			(ListBatches.Adapter as ProductBatchNumbersAdapter).NotifyDataSetChanged();
		}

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
			TextCompletedQty.Text = Utility.ToUIString(completedQuantity, Types.Quantity, UoMAlignment.RightInside, uom);
			TextCompletedTotalQty.Text = Utility.ToUIString(totalCompletedQuantity, Types.Quantity, UoMAlignment.RightInside, uom);
		}

		public void DisableControlsInViewMode()
		{
		}

		public void SetListDataSource(List<BradeRex.JobSerialBatch> dataSource)
		{
			DataBatches = dataSource;
			ListBatches.Adapter = new ProductBatchNumbersAdapter(this, DataBatches, ListBatches);
		}

		public void SetInformationTextBoxes(Job job)
		{
			TextProductionOrder.Text = "#" + Utility.ToUIString(job.ProductionOrderDocNum) + " " + Utility.AddDetailsToText(job.ProductCode, job.ProductName);
			TextResource.Text = Utility.AddDetailsToText(job.ProductionOrderResourceID, job.ResourceCode + " - " + job.ResourceName);
		}

		public void SetMessageBoxAnswer(int button, string messageBoxId)
		{
			ScreenEvents.OnUpdateBatchQty(button);
		}

		#endregion
	}

	public class ProductBatchNumbersAdapter : BXListViewAdapter<JobSerialBatch>
	{
		public ProductBatchNumbersAdapter(Activity context, List<JobSerialBatch> items, BXListView listView) : base(context, items, listView) { }

		public override View GetListView(int position, View convertView, ViewGroup parent)
		{
			View view = convertView;
			JobSerialBatch jobserialbatch = Items[position];
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate(Resource.Layout.ProductBatchNumbersItem, null);
			}
			view.FindViewById<TextView>(Resource.Id.SmallListItem_Title).Text = jobserialbatch.SerialBatchNumber;
			view.FindViewById<TextView>(Resource.Id.SmallListItem_Description).Text = jobserialbatch.Quantity.ToString();
			return view;
		}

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
