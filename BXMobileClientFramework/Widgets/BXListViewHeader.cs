/*
 * Sorting header for a BXListView: a toggle button showing the sort direction, next to a spinner
 * listing the sorting methods by description. Assigning SortingMethods fills the spinner, selects
 * the first method and writes the selection and its direction into ListView, so ListView must be
 * set before SortingMethods. Later picks and toggles also write straight into ListView and then
 * raise ItemSelected or IndicatorClick, so the owner can sort again.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using BxServiceCommon.Data;
using System.Collections.Generic;

namespace BXMobileClientFramework.Widgets
{
	public class BXListViewHeader : LinearLayout
	{
		#region Members

		private Android.Graphics.Drawables.Drawable myAscendingIndicator;
		private Android.Graphics.Drawables.Drawable myDescendingIndicator;
		private ImageButton mySelectedIndicator;
		private Spinner mySortingHeader;
		private List<CustomSortingMethod> mySortingMethods;

		#endregion

		#region Event Handler

		public event EventHandler IndicatorClick;

		public event EventHandler ItemSelected;

		#endregion

		#region Props

		public BXListView ListView { get; set; }

		public List<CustomSortingMethod> SortingMethods
		{
			get { return mySortingMethods; }
			set 
			{ 
				mySortingMethods = value;
				// Rebuilding on every assignment keeps the spinner contents and the ListView
				// selection in step with the new list.
				SetupSortingMethods();
			}
		}

		#endregion

		#region Constructor

		public BXListViewHeader(Context context) : base(context)
		{
			Init();
		}

		public BXListViewHeader(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Init();
		}

		public BXListViewHeader(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Init();
		}

		#endregion

		#region Init

		private void Init()
		{
			myAscendingIndicator = Resources.GetDrawable(Resource.Drawable.icon_arrowdown);
			myDescendingIndicator = Resources.GetDrawable(Resource.Drawable.icon_arrowup);

			mySelectedIndicator = new ImageButton(Context);
			mySelectedIndicator.Click += SelectedIndicator_Click;

			mySortingHeader = new Spinner(Context);
			mySortingHeader.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			mySortingHeader.ItemSelected += SortingHeader_ItemSelected;
		}

		#endregion

		#region Event Handler

		void SortingHeader_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{			
			foreach (CustomSortingMethod sm in SortingMethods)
			{
				// Matches on description text rather than position, because methods with empty
				// descriptions are left out of the spinner and positions can differ. When
				// descriptions repeat, the first match wins.
				if (sm.Description == mySortingHeader.GetItemAtPosition(e.Position).ToString())
				{
					ListView.SelectedSortingMethod = sm;
					if (ItemSelected != null)
						ItemSelected(this, e);
					break;
				}
			}
		}

		void SelectedIndicator_Click(object sender, EventArgs e)
		{
			// Compares drawable references, so the button only toggles correctly after
			// SetupSortingMethods has given it one of these two images; any other image is treated
			// as descending and flips to ascending.
			if (mySelectedIndicator.Drawable == myAscendingIndicator)
			{
				mySelectedIndicator.SetImageDrawable(myDescendingIndicator);
				ListView.IsAscending = false;
			}
			else
			{
				mySelectedIndicator.SetImageDrawable(myAscendingIndicator);
				ListView.IsAscending = true;
			}

			if (IndicatorClick != null)
				IndicatorClick(this, e);
		}

		#endregion

		#region Method

		private void SetupSortingMethods()
		{
			if (SortingMethods != null && SortingMethods.Count > 0)
			{
				ListView.SelectedSortingMethod = SortingMethods[0];
				// The starting direction comes from the first method's own IsAscending flag.
				ListView.IsAscending = ListView.SelectedSortingMethod.IsAscending;
				mySelectedIndicator.SetBackgroundColor(Resources.GetColor(Resource.Color.listview_background_normal));
				if (ListView.IsAscending)
					mySelectedIndicator.SetImageDrawable(myAscendingIndicator);
				else
					mySelectedIndicator.SetImageDrawable(myDescendingIndicator);

				List<string> items = new List<string>();
				foreach (CustomSortingMethod csm in SortingMethods)
				{
					if (!string.IsNullOrEmpty(csm.Description))
						items.Add(csm.Description);
				}
				mySortingHeader.Adapter = new ArrayAdapter(Context, Resource.Drawable.spinner_item_custom, items);

				// Removing before adding lets SortingMethods be assigned again without adding the
				// same child views twice; the button ends up left of the spinner.
				RemoveView(mySelectedIndicator);
				RemoveView(mySortingHeader);
				AddView(mySelectedIndicator);
				AddView(mySortingHeader);
				SetPadding(1, 1, 1, 1);
			}
		}
		#endregion

		#region Public Method

		public void SetVisible()
		{
			Visibility = ViewStates.Visible;
		}

		#endregion
	}
}
