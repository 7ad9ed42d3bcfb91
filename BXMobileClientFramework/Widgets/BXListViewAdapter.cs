/*
 * Generic list adapter that keeps its items in a List and leaves building each row to subclasses
 * through GetListView. GetView wraps that hook. When the attached list view carries per-row extra
 * strings, it appends the one for the row as a TextView inside the row's ExtraInfoLayout.
 * SortItems reorders the items by up to four property names taken from a CustomSortingMethod and
 * read by reflection, then notifies the view so it redraws. The header flag is fixed at
 * construction from whether the list view already has a header.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using BxServiceCommon.Data;

namespace BXMobileClientFramework.Widgets
{
	/// <summary>
	/// Base class for generic list adapter
	/// </summary>
	/// <typeparam name="T">The type of item passed to the adapter</typeparam>
	public class BXListViewAdapter<T> : BaseAdapter
	{
		#region members

		/// <summary>
		/// Set only in the constructor, so a header attached to the list view later is not
		/// reflected here.
		/// </summary>
		private bool myIsHeaderEnabled = false;

		#endregion

		#region Props

		protected Activity Context { get; set; }
		protected BXListView ListView { get; set; }
		protected bool IsHeaderEnabled { get { return myIsHeaderEnabled; } }
		public List<T> Items { get; set; }

		#endregion

		#region Constructor

		public BXListViewAdapter(Activity context, List<T> items, BXListView listView)
		{
			Context = context;
			Items = items;
			ListView = listView;
			if (ListView != null && ListView.Header != null)
				myIsHeaderEnabled = true;
		}

		#endregion

		#region implemented abstract members of BaseAdapter
		public override int Count
		{
			get
			{
				// Items must be non-null here; the constructor stores whatever list is passed
				// without checking it.
				return Items.Count;
			}
		}

		public T this[int position]
		{
			get
			{
				return Items[position];
			}
		}

		public override Java.Lang.Object GetItem(int position)
		{
			// Items are not exposed as Java objects; the typed indexer above is the way to read
			// one.
			return null;
		}

		public override long GetItemId(int position)
		{
			// The row position doubles as the id, which fits HasStableIds being false because
			// sorting moves items between positions.
			return position;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{			
			View view = GetListView(position, convertView, parent);

			// InternalCustomData is indexed by the same position as Items, so it needs an entry
			// for every row shown, and the row layout must contain an ExtraInfoLayout.
			if (ListView != null && ListView.InternalCustomData != null && ListView.InternalCustomData.Count > 0)
			{
				LinearLayout layout = view.FindViewById<LinearLayout>(Resource.Id.ExtraInfoLayout);
				TextView tv = new TextView(parent.Context);
				tv.Text = ListView.InternalCustomData[position];
				layout.AddView(tv);
			}

			return view;
		}
		#endregion

		#region Virtual methods

		/// <summary>
		/// Hook for subclasses to build or recycle the row view; the base version returns null.
		/// </summary>
		public virtual View GetListView(int position, View convertView, ViewGroup parent)
		{
			return null;
		}
		#endregion

		#region Custom Methods

		/// <summary>
		/// This method should be inside the adapter because we can just sort the list inside the adapter
		/// </summary>
		/// <param name="isAscending">If set to <c>true</c> is ascending.</param>
		/// <param name="sortingMethod">Sorting method.</param>
		public void SortItems(bool isAscending, CustomSortingMethod sortingMethod)
		{
            // Lists of zero or one item are left alone, and no redraw is requested for them.
            if (Items != null && Items.Count > 1)
			{
				if (isAscending)
				{
					// Keys are used in order, and the first empty field ends the list: an empty
					// Field2 means one key, an empty Field3 means two. For example, Field1 "Name",
					// Field2 "Date" and an empty Field3 sort by Name, then by Date. Each name is
					// looked up on every item's runtime type, so a name the type lacks makes
					// GetProperty return null and the sort throw.
					if (string.IsNullOrEmpty(sortingMethod.Field2))
					{
						// Items is replaced by a new list, so any reference kept to the old list
						// still holds the previous order.
						Items = Items.OrderBy(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x)).ToList();
					}
					else if (string.IsNullOrEmpty(sortingMethod.Field3))
					{
						Items = Items
							.OrderBy(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x))
							.ThenBy(x => x.GetType().GetProperty(sortingMethod.Field2).GetValue(x))
							.ToList();
					}
					else if (string.IsNullOrEmpty(sortingMethod.Field4))
					{
						Items = Items
							.OrderBy(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x))
							.ThenBy(x => x.GetType().GetProperty(sortingMethod.Field2).GetValue(x))
							.ThenBy(x => x.GetType().GetProperty(sortingMethod.Field3).GetValue(x))
							.ToList();
					}
					else
					{
						Items = Items
							.OrderBy(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x))
							.ThenBy(x => x.GetType().GetProperty(sortingMethod.Field2).GetValue(x))
							.ThenBy(x => x.GetType().GetProperty(sortingMethod.Field3).GetValue(x))
							.ThenBy(x => x.GetType().GetProperty(sortingMethod.Field4).GetValue(x))
							.ToList();
					}
				}
				else
				{
					// Descending order applies to every key, not only the first.
					if (string.IsNullOrEmpty(sortingMethod.Field2))
					{
						Items = Items.OrderByDescending(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x)).ToList();
					}
					else if (string.IsNullOrEmpty(sortingMethod.Field3))
					{
						Items = Items
							.OrderByDescending(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x))
							.ThenByDescending(x => x.GetType().GetProperty(sortingMethod.Field2).GetValue(x))
							.ToList();
					}
					else if (string.IsNullOrEmpty(sortingMethod.Field4))
					{
						Items = Items
							.OrderByDescending(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x))
							.ThenByDescending(x => x.GetType().GetProperty(sortingMethod.Field2).GetValue(x))
							.ThenByDescending(x => x.GetType().GetProperty(sortingMethod.Field3).GetValue(x))
							.ToList();
					}
					else
					{
						Items = Items
							.OrderByDescending(x => x.GetType().GetProperty(sortingMethod.Field1).GetValue(x))
							.ThenByDescending(x => x.GetType().GetProperty(sortingMethod.Field2).GetValue(x))
							.ThenByDescending(x => x.GetType().GetProperty(sortingMethod.Field3).GetValue(x))
							.ThenByDescending(x => x.GetType().GetProperty(sortingMethod.Field4).GetValue(x))
							.ToList();
					}
				}
				NotifyDataSetChanged();
			}
		}

		#endregion

        public override bool HasStableIds {
            get {
                return false;
            }
        }
	}
}
