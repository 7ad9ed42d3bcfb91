/*
 * An Android activity for scanning serial numbers against a job, wired like the batch screen but
 * with no quantity field and no Add or Update buttons. A scanned serial is passed on through
 * OnSerialNumberScanned, and the IProductSerialNumbersEvents object from AL manages the list and
 * calls back through IProductSerialNumbersScreen. Sorting stays local to
 * ProductSerialNumbersAdapter, and the adapter shares the caller's list given in
 * SetListDataSource. Counts here are integers because each serial number stands for one unit.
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
	public class ProductSerialNumbersScreen : MWActivityBase, IProductSerialNumbersScreen
	{
		#region Controls

		protected IProductSerialNumbersEvents ScreenEvents { get; set; }
		protected List<JobSerialBatch> DataSerials { get; set; }

		private TextView TextProductionOrder { get; set; }
		private TextView TextResource { get; set; }
		private BXEditText TextSerial { get; set; }

		private BXListView ListSerials { get; set; }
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

			SetContentView(Resource.Layout.Screen_ProductSerialNumber);

			// Set before any handler is wired and before OnLoad, because all handlers and
			// callbacks go through ScreenEvents.
			ScreenEvents = AL.GetProductSerialNumbersEvents(this);

			TextProductionOrder = FindViewById<TextView>(Resource.Id.TextProductionOrder);
			TextResource = FindViewById<TextView>(Resource.Id.TextResource);
			TextSerial = FindViewById<BXEditText>(Resource.Id.TextSerial);
			ListHeader = FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
			ListSerials = FindViewById<BXListView>(Resource.Id.ListSerials);
			// The header link gives ListHeader_SortingChanged the sort direction and method it
			// reads from ListSerials.
			ListSerials.Header = ListHeader;

			TextCompletedQty = FindViewById<TextView>(Resource.Id.TextCompletedQty);
			TextCompletedTotalQty = FindViewById<TextView>(Resource.Id.TextCompletedTotalQty);
			ButtonBack = FindViewById<BXButton>(Resource.Id.ButtonBack);
			ButtonNext = FindViewById<BXButton>(Resource.Id.ButtonNext);
			ButtonDelete = FindViewById<BXButton>(Resource.Id.ButtonDelete);

			TextSerial.Validate += TextSerial_Validate;

			ListSerials.SelectedChanged += ListSerials_SelectedChanged;

			ListHeader.IndicatorClick += ListHeader_SortingChanged;
			ListHeader.ItemSelected += ListHeader_SortingChanged;

			ButtonBack.Click += ButtonBack_Click;
			ButtonNext.Click += ButtonNext_Click;
			ButtonDelete.Click += ButtonDelete_Click;

			// Runs after every control is found and wired, so the events object can fill the list
			// and labels from inside OnLoad.
			ScreenEvents.OnLoad();
		}

		protected override string Caption
		{
			get
			{
				return GetText(Resource.String.ProductSerialNumbers);
			}
		}

		public override int FocusOnActivate
		{
			get
			{
				return Resource.Id.TextSerial;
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
		/// Reorders rows in the adapter only; the events object is not told about sorting.
		/// </summary>
		void ListHeader_SortingChanged(object sender, EventArgs e)
		{
			(ListSerials.Adapter as ProductSerialNumbersAdapter).SortItems(ListSerials.IsAscending, ListSerials.SelectedSortingMethod);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScreenEvents.OnUnload();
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

		private void ListSerials_SelectedChanged(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Maps the tapped position to the item through the adapter, so the item matches the
			// displayed order.
			ScreenEvents.OnSelectedSerialNumberChanged((ListSerials.Adapter as ProductSerialNumbersAdapter)[e.Position]);
		}

		private void TextSerial_Validate(object sender, EventArgs e)
		{
			// Fired by the serial field's Validate event; the text is sent as typed or scanned,
			// and the events object decides what to do with it.
			ScreenEvents.OnSerialNumberScanned(TextSerial.Text);
		}

		#endregion

		#region IProductSerialNumbersScreen Implementation

		public void ClearSerialNumberField()
		{
			TextSerial.Text = "";
		}

		public void FocusOnSerialNumberField()
		{
			TextSerial.RequestFocus();
		}
		
		/// <summary>
		/// Takes whole-number counts but formats them as quantities with the unit after a space,
		/// the same as the batch screen's decimals.
		/// </summary>
		public void UpdateQuantityFields(int completedQuantity, int totalCompletedQuantity, string uom)
		{
			TextCompletedQty.Text = Utility.ToUIString(completedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, uom);
			TextCompletedTotalQty.Text = Utility.ToUIString(totalCompletedQuantity, Types.Quantity, UoMAlignment.PostFixWithSpace, uom);

		}
		
		/// <summary>
		/// Selects the row whose serial number matches item and reports the item as the user's
		/// selection; with no match, SetSelection gets -1.
		/// </summary>
		public void SelectSerialBatchItem(JobSerialBatch item)
		{
			ListSerials.SetSelection((ListSerials.Adapter as ProductSerialNumbersAdapter).IndexOf(item));
			ScreenEvents.OnSelectedSerialNumberChanged(item);
		}
		
		public void CloseScreen()
		{
			Close();
		}
		
		/// <summary>
		/// The item is not used; the caller must have changed the shared list before calling, and
		/// the adapter only redraws. The remove and refresh methods below work the same way.
		/// </summary>
		public void AddSerialNumberItem(JobSerialBatch item)
		{
			(ListSerials.Adapter as ProductSerialNumbersAdapter).NotifyDataSetChanged();
		}
		
		public void RemoveSerialNumberItem(JobSerialBatch SelectedSerialItem)
		{
			(ListSerials.Adapter as ProductSerialNumbersAdapter).NotifyDataSetChanged();
		}
		
		public void RefreshSerialNumberItem(JobSerialBatch SelectedSerialItem)
		{
			(ListSerials.Adapter as ProductSerialNumbersAdapter).NotifyDataSetChanged();
		}

		public void DisableControlsInViewMode()
		{
		}

		/// <summary>
		/// Stores the caller's list and wraps it in a new adapter, so changes made to that list
		/// appear after NotifyDataSetChanged.
		/// </summary>
		public void SetListDataSource(List<BradeRex.JobSerialBatch> dataSource)
		{
			DataSerials = dataSource;
			ListSerials.Adapter = new ProductSerialNumbersAdapter(this, DataSerials, ListSerials);
		}

		public void SetInformationTextBoxes(Job job)
		{
			TextProductionOrder.Text = "#" + Utility.ToUIString(job.ProductionOrderDocNum) + " " + Utility.AddDetailsToText(job.ProductCode, job.ProductName);
			TextResource.Text = Utility.AddDetailsToText(job.ProductionOrderResourceID, job.ResourceCode + " - " + job.ResourceName);
		}

		/// <summary>
		/// The box identifier is not checked; every answer goes to OnUpdateSerialQty with the
		/// pressed button.
		/// </summary>
		public void SetMessageBoxAnswer(int button, string messageBoxId)
		{
			ScreenEvents.OnUpdateSerialQty(button);
		}

		#endregion
	}

	/// <summary>
	/// Row adapter that shows only the serial number of each JobSerialBatch.
	/// </summary>
	public class ProductSerialNumbersAdapter : BXListViewAdapter<JobSerialBatch>
	{
		public ProductSerialNumbersAdapter(Activity context, List<JobSerialBatch> items, BXListView listView) : base(context, items, listView) { }

		public override View GetListView(int position, View convertView, ViewGroup parent)
		{
			// The recycled convertView is reused when present and inflated only when null; the
			// serial text is written each time.
			View view = convertView;
			JobSerialBatch jobserialbatch = Items[position];
			if (view == null)
			{
				view = Context.LayoutInflater.Inflate(Resource.Layout.Row_ProductSerialNumbers, null);
			}
			view.FindViewById<TextView>(Resource.Id.TextSerialNumber).Text = jobserialbatch.SerialBatchNumber;
			return view;
		}

		/// <summary>
		/// Returns the position of the first item whose SerialBatchNumber equals the given one by
		/// case-sensitive string equality, or -1 if none match.
		/// </summary>
		public int IndexOf(JobSerialBatch serial)
		{
			int i = 0;
			foreach (JobSerialBatch s in Items)
			{
				if (serial.SerialBatchNumber == s.SerialBatchNumber)
					return i;
				++i;
			}
			return -1;
		}
	}

}
