/*
 * Activity that lets the user choose one item from a list handed over through
 * PostOffice.SimpleChooser. OnCreate passes those values to the events object's OnSetup.
 * SetDefaults builds the adapter and records the kind, which also determines the screen Id. Taps,
 * resume, destroy and the up action are forwarded to the events object.
 */
namespace RalbeRix.Screens
{
	using System;
	using System.Collections;
	using System.Linq;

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
	using RalbeRix.Services;
	using Resource = RalbeRix.Resource;

	[Activity(Theme = "@style/theme_default", Label = "", WindowSoftInputMode = SoftInput.AdjustPan, Icon = "@drawable/icon")] 
	public class SimpleChooserScreen : MWActivityBase, ISimpleChooserScreen
	{
		private BXListView ListItems { get; set; }

		private SimpleChooserKind Kind { get; set; }

		protected ISimpleChooserEvents ScreenEvents { get; set; }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Screen_SimpleChooser);

			ScreenEvents = AL.GetSimpleChooserEvents(this);

			ListItems = FindViewById<BXListView>(Resource.Id.ListItems);
			ListItems.SelectedChanged += ListItems_Click;

			// The parent screen, data, preselected item, kind and id are read from
			// PostOffice.SimpleChooser, so they must be in place before this activity is created.
			ScreenEvents.OnSetup(PostOffice.SimpleChooser.ParentScreen, PostOffice.SimpleChooser.DataSource, PostOffice.SimpleChooser.SelectedItem, PostOffice.SimpleChooser.Kind,
					 PostOffice.SimpleChooser.Id);
		}

		protected override string Caption
		{
			get
			{
				return GetText(Resource.String.Choose);
			}
		}

        protected override bool AllowUpAction
        {
            get { return true; }
        }

        protected override void OnUpActionPressed()
        {
            ScreenEvents.OnCancelPressed();
        }
		
		/// <summary>
		/// Derived from Kind, e.g. Warehouse gives "WarehouseScreen". Before SetDefaults runs, Kind
		/// holds the enum's default value.
		/// </summary>
		public override String Id
		{
			get
			{ 
				return Kind.ToString() + "Screen";		
			}
		}
		
		public override Boolean IsCustomizationAssistEnabled
		{ 
			get
			{
				return false;
			}
		}
		
		protected override void OnResume()
		{
			base.OnResume();
			ScreenEvents.OnActivate();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			ScreenEvents.OnUnload();
		}
		
		private void ListItems_Click(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Passes the tapped item itself, not its index, to OnDataSelect.
			ScreenEvents.OnDataSelect((ListItems.Adapter as SimpleChooserAdapter)[e.Position]);
		}

		public void SetDefaults([NotNull] IList dataSource, object focusedItem, SimpleChooserKind kind)
		{
			// Every element of dataSource is cast to ISimpleChooserItem, so an element of another
			// type throws InvalidCastException. The result is copied into a new List for the
			// adapter.
			ListItems.Adapter = new SimpleChooserAdapter(this, dataSource.Cast<ISimpleChooserItem>().ToList(), ListItems, kind);
			Kind = kind;
		}

		public void SetFilteredList([NotNull] IList dataSource, object focusedItem)
		{
		}
	}
}
