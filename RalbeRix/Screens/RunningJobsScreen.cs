/*
 * Activity showing running production jobs, with a resource entry field and start, stop, partial
 * and logout buttons. It forwards every user action to an events object obtained in OnCreate. It
 * also exposes methods through which that object drives the screen, such as filling the list or
 * selecting a resource. The list adapter is created only by SetListDataSource, so sorting, row
 * selection and SelectResource rely on it having been called.
 */
namespace RalbeRix.Screens
{
	using System;
	using System.Collections.Generic;

	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Views;
	using Android.Widget;

	using BXMobileClientFramework;
	using BXMobileClientFramework.Widgets;

	using NorreRio;
	using NorreRio.EventInterfaces;
	using NorreRio.Screens;

	using EldeLin;

	using BradeRex;

	using JetBrains.Annotations;
	using Resource = RalbeRix.Resource;

	[Activity(Theme = "@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.AdjustPan, Icon = "@drawable/icon")] 
	public class RunningJobsScreen : MWActivityBase, IRunningJobsScreen
	{
		protected IRunningJobsEvents ScreenEvents { get; set; }
										  
		private BXEditText TextResource { get; set; }
									
		private BXListView ListRunningJobs { get; set; }
		
		private BXListViewHeader ListHeader { get; set; }
		
		private BXButton ButtonStart { get; set; }
		private BXButton ButtonStop { get; set; }
		private BXButton ButtonPartial { get; set; }
		private BXButton ButtonLogout { get; set; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Screen_RunningJobs);

			// ScreenEvents is assigned before any handler is attached and before OnLoad, because
			// every handler and lifecycle override below calls into it.
			ScreenEvents = AL.GetRunningJobsEvents(this);

			TextResource = FindViewById<BXEditText>(Resource.Id.TextResource);
			ListHeader = FindViewById<BXListViewHeader>(Resource.Id.ListHeader);
			ListRunningJobs = FindViewById<BXListView>(Resource.Id.ListResources);
			ListRunningJobs.Header = ListHeader;
			ButtonStart = FindViewById<BXButton>(Resource.Id.ButtonStart);
			ButtonStop = FindViewById<BXButton>(Resource.Id.ButtonStop);
			ButtonPartial = FindViewById<BXButton>(Resource.Id.ButtonPartial);
			ButtonLogout = FindViewById<BXButton>(Resource.Id.ButtonLogout);

			TextResource.Validate += TextResource_Validate;
			ButtonStart.Click += ButtonStart_Click;
			ButtonStop.Click += ButtonStop_Click;
			ButtonPartial.Click += ButtonPartial_Click;
			ButtonLogout.Click += ButtonLogout_Click;
			ListRunningJobs.SelectedChanged += ListResources_SelectedChanged;
			// A click on the sort indicator and a choice of sort item both trigger the same
			// re-sort.
			ListHeader.IndicatorClick += ListHeader_SortingChanged;
			ListHeader.ItemSelected += ListHeader_SortingChanged;
			
			ScreenEvents.OnLoad();
		}

		protected override string Caption
		{
			get
			{
				return GetString(Resource.String.RunningJobs);
			}
		}

		public override int FocusOnActivate
		{
			get { return Resource.Id.TextResource; }
		}

        protected override bool AllowUpAction
        {
            get { return true; }
        }

        /// <summary>
        /// The up action is handled as a logout, the same as ButtonLogout.
        /// </summary>
        protected override void OnUpActionPressed()
        {
            ScreenEvents.OnLogout();
        }

	    /// <summary>
	    /// Re-sorts the current adapter using the direction and sort method held by the list. The
	    /// as-cast yields null if no RunningJobsAdapter has been set yet.
	    /// </summary>
	    private void ListHeader_SortingChanged(object sender, EventArgs e)
		{
			(ListRunningJobs.Adapter as RunningJobsAdapter).SortItems(ListRunningJobs.IsAscending, ListRunningJobs.SelectedSortingMethod);
		}

		protected override void OnResume()
		{
			base.OnResume();
			// OnActivate runs on each resume, including the first one that follows OnCreate and
			// its OnLoad call.
			ScreenEvents.OnActivate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScreenEvents.OnUnload();
		}

		private void ListResources_SelectedChanged(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Turns the tapped position into the resource ID through the adapter's indexer before
			// notifying the events object.
			ScreenEvents.OnResourceSelect((ListRunningJobs.Adapter as RunningJobsAdapter)[e.Position].ID);
		}

		private void TextResource_Validate(object sender, EventArgs e)
		{
			ScreenEvents.OnResourceIDScanned(TextResource.Text);
		}

		// ReSharper disable once InconsistentNaming
		private void ButtonStop_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnStopSelectedJob();
		}

		private void ButtonLogout_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnLogout();
		}

		// ReSharper disable once InconsistentNaming
		private void ButtonPartial_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnBreakSelectedJob();
		}

		// ReSharper disable once InconsistentNaming
		private void ButtonStart_Click(object sender, EventArgs e)
		{
			ScreenEvents.OnStartClick();
		}

		public void ClearEmployeeOnLogout()
		{
		}

		/// <summary>
		/// Scrolls the list to the resource's row, found by ID, then raises the same
		/// OnResourceSelect notification that a tap would. Selecting from code and selecting by
		/// hand therefore follow one path.
		/// </summary>
		public void SelectResource([NotNull] ProductionOrderResource resource)
		{
			ListRunningJobs.SetSelection((ListRunningJobs.Adapter as RunningJobsAdapter).IndexOf(resource));
			ScreenEvents.OnResourceSelect(resource.ID);
		}

		public void ClearResource()
		{
			TextResource.Text = "";
		}

		public void FocusOnResource()
		{
			TextResource.RequestFocus();
		}

		public void CloseScreen()
		{
			Close();
		}

		public void SetStartJobButtonEnabled(bool enabled)
		{
			if (enabled)
			{
				ButtonStart.Enabled = true;
			}
			else
			{
				ButtonStart.Enabled = false;
			}
		}

		/// <summary>
		/// Each call replaces the old adapter with a new one, so the rows are rebuilt from the
		/// given list.
		/// </summary>
		public void SetListDataSource([NotNull] List<ProductionOrderResource> dataSource)
		{
			ListRunningJobs.Adapter = new RunningJobsAdapter(this, dataSource, ListRunningJobs);
		}
	}
}
