/*
 * An Android activity for choosing a production order resource from a filtered, sortable list,
 * backed by an IResourcePickerEvents object from AL. Refresh sends three filter switches plus the
 * find text, while the find field alone sends only its text. Tapping a row reports the new
 * selection, and a separate SelectedClicked event asks to confirm it. After OnLoad, OnCreate reads
 * the parent screen, preselected resource and filter string from
 * Services.PostOffice.ResourcePicker and passes them on through SetupEvent.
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
	public class ResourcePickerScreen : MWActivityBase, IResourcePickerScreen
	{
		#region Controls

		protected IResourcePickerEvents ScreenEvents { get; set; }

		private BXSwitch CheckMyOpenJobs { get; set; }
		private BXSwitch CheckMyTasks { get; set; }
		private BXSwitch CheckToday { get; set; }
		private BXEditText TextFind { get; set; }
		private BXListViewHeader ListHeader { get; set; }
		private BXListView ListResources { get; set; }
		private BXButton ButtonBack { get; set; }
		private BXButton ButtonRefresh { get; set; }

		#endregion

		#region Activity Events

		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.Screen_ResourcePicker);
			
			ScreenEvents = AL.GetResourcePickerEvents(this);
      
			CheckMyOpenJobs = FindViewById<BXSwitch>(Resource.Id.CheckMyOpenJobs);
			CheckMyTasks = FindViewById<BXSwitch>(Resource.Id.CheckMyTasks);
			CheckToday = FindViewById<BXSwitch>(Resource.Id.CheckToday);
			TextFind = FindViewById<BXEditText>(Resource.Id.TextFind);
			ListHeader = FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
			ListResources = FindViewById<BXListView>(Resource.Id.ListResources);
			ListResources.Header = ListHeader;
			ButtonBack = FindViewById<BXButton>(Resource.Id.ButtonBack);
			ButtonRefresh = FindViewById<BXButton>(Resource.Id.ButtonRefresh);

			TextFind.Validate += TextFind_Validate;
			ButtonBack.Click += ButtonBack_Click;
			ButtonRefresh.Click += ButtonRefresh_Click;

			ListResources.SelectedChanged += ListResources_SelectedChanged;
			ListResources.SelectedClicked += ListResources_SelectedClicked;

			ListHeader.IndicatorClick += ListHeader_SortingChanged;
			ListHeader.ItemSelected += ListHeader_SortingChanged;

			ScreenEvents.OnLoad();

			// Runs after OnLoad, so the PostOffice values must be set before this activity starts;
			// they reach the events object through OnSetup.
			SetupEvent(
				Services.PostOffice.ResourcePicker.ParentScreen,
				Services.PostOffice.ResourcePicker.SelectedResource,
				Services.PostOffice.ResourcePicker.FilterString);
		}

		protected override string Caption
		{
			get
			{
				return GetString(Resource.String.ResourcePicker);
			}
		}

		public override int FocusOnActivate
		{
			get
			{
				// Initial focus goes to the first filter switch rather than the find field.
				return Resource.Id.CheckMyOpenJobs;
			}
		}

		protected override bool AllowUpAction { get { return true; } }
		protected override void OnUpActionPressed()
		{
			ScreenEvents.OnCancelPressed();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScreenEvents.OnUnload();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// SelectedClicked confirms the current row through OnSelectPressed, while SelectedChanged
		/// below only reports which row is highlighted.
		/// </summary>
		void ListResources_SelectedClicked(object sender, EventArgs e)
		{
			ScreenEvents.OnSelectPressed();
		}

		void ListResources_SelectedChanged(object sender, AdapterView.ItemClickEventArgs e)
		{
			// The resource is taken from the adapter at the tapped position, so it follows the
			// current sort order.
			ScreenEvents.OnSelectedResourceChanged((ListResources.Adapter as ResourcePickerAdapter)[e.Position]);
		}

		void ListHeader_SortingChanged(object sender, EventArgs e)
		{			
			(ListResources.Adapter as ResourcePickerAdapter).SortItems(ListResources.IsAscending, ListResources.SelectedSortingMethod);
		}

		public override void SetupCustomEvents()
		{
			base.SetupCustomEvents();

			// Registers the filtered-resources event name after the base class has added its own
			// names.
			myCustomEvents.Add(UserQueryPrefix + "_FilteredResources");
		}

		private void ButtonSelect_Click(object sender, EventArgs e)
		{
		}

		private void ButtonRefresh_Click(object sender, EventArgs e)
		{
			// The order is today, my open jobs, my tasks, then find text; SetFilters takes the
			// three flags in that same order.
			ScreenEvents.OnRefreshPressed(
			   CheckToday.Checked,
			   CheckMyOpenJobs.Checked,
			   CheckMyTasks.Checked,
			   TextFind.Text
			);
		}

		private void ButtonBack_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnCancelPressed();
		}

		private void TextFind_Validate(object sender, EventArgs e)
		{
			// Sends only the text; the switch states go out only through Refresh.
			ScreenEvents.OnFindText(TextFind.Text);
		}

		#endregion

		#region IResourcePickerScreen Implementation

		public void CloseScreen()
		{
			Close();
		}

		public void SetListDataSource(List<ProductionOrderResource> items)
		{
			// Unlike the serial and batch screens, no reference to the list is kept here; the
			// adapter alone holds it.
			ListResources.Adapter = new ResourcePickerAdapter(this, items, ListResources);
		}

		/// <summary>
		/// Sets the switches from the events side, for example to restore the filters saved for the
		/// last search.
		/// </summary>
		public void SetFilters(bool today, bool myOpenJobs, bool myTasks)
		{
			CheckMyOpenJobs.Checked = myOpenJobs;
			CheckMyTasks.Checked = myTasks;
			CheckToday.Checked = today;
		}

		/// <summary>
		/// A pass-through, so the events object gets the parent, selection and filter in one
		/// OnSetup call.
		/// </summary>
		public void SetupEvent(IChooserParent parentScreen, ProductionOrderResource selectedResource, string filterString)
		{
			ScreenEvents.OnSetup(parentScreen, selectedResource, filterString);
		}

		public void SelectResource(ProductionOrderResource resource)
		{
		}

		public void SetFilterString(string filterString)
		{
			TextFind.Text = filterString;
		}

		#endregion
	}
}
