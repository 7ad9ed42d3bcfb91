/*
 * List view that turns an item click into two public events plus a "_focused_changed" custom
 * event. A long click opens the customization screen when the activity has details enabled. On
 * request it pulls a list of strings from a custom handler. An attached header gets a
 * back-reference and receives the sorting methods.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using BxServiceCommon.Data;
using BXMobileClientFramework.Activities;

namespace BXMobileClientFramework.Widgets {
	public class BXListView : ListView, ICustomControlField, ICustomControlEvent {
		public const string EVENTSUFFIX_FOCUSED_CHANGED = "_focused_changed";
		public const string EVENTSUFFIX_EXTERNAL_DATA_LOAD = "_external_data_load";
		public const string EVENTSUFFIX_INTERNAL_DATA_LOAD = "_internal_data_load";
		private List<string> myInternalCustomData;
		private BXListViewHeader myHeader;

		private BXActivityBase ParentBXActivity {
			get {
				return Context as BXActivityBase;
			}
		}

		#region Properties
		public List<string> InternalCustomData { get { return myInternalCustomData; } }

		public List<CustomSortingMethod> SortingMethods { get; set; }

		public BXListViewHeader Header {
			get { return myHeader; }
			// Null is ignored, so a header cannot be detached by assignment; a new header is
			// pointed back at this list.
			set {
				if (value != null) {
					myHeader = value;
					myHeader.ListView = this;
				}
			}
		}

		public CustomSortingMethod SelectedSortingMethod { get; set; }

		public bool IsAscending { get; set; }
		#endregion

		#region Callers
		public event EventHandler<ItemClickEventArgs> SelectedChanged;

		public event EventHandler SelectedClicked;
		#endregion

		#region Constructors
		public BXListView (Android.Content.Context context)
			: base(context) {
			Init();
		}

		public BXListView (Android.Content.Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle) {
			Init();
		}

		protected BXListView (IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer) {
			Init();
		}

		public BXListView (Context context, IAttributeSet attrs)
			: base(context, attrs) {
			Init();
		}
		#endregion

		private void Init() {
			ItemClick += new EventHandler<ItemClickEventArgs>(OnItemClick);
			ItemLongClick += new EventHandler<ItemLongClickEventArgs>(OnLongClick);
		}

		/// <summary>
		/// Customization values are prepared on the activity and PostActivity.CallerIsList is set
		/// before the screen starts, so the screen knows a list opened it.
		/// </summary>
		private void OnLongClick(object sender, ItemLongClickEventArgs e) {
			if ((Context as BXActivityBase).IsDetailsEnabled) {
				Intent intent = new Intent(Context, typeof(CustomizationExternalDataScreen));
				(Context as BXActivityBase).SetCustomizationValues();
				PostActivity.CallerIsList = true;
				Context.StartActivity(intent);
			}
		}

		// Item selected: perform EXTERNAL Eventhandler
		private void OnItemClick(object sender, ItemClickEventArgs e) {
			// SelectedChanged fires first with the click details, then SelectedClicked.
			PerformSelectedChanged(this, e);
			PerformSelectedClicked(this, new EventArgs());
		}

		public void PerformSelectedChanged(object sender, ItemClickEventArgs e) {
			if (SelectedChanged != null) {
				SelectedChanged(sender, e);
			}
			// Raised even when SelectedChanged has no subscribers.
			if (CustomEventHandler != null)
				CustomEventHandler(this, this.ContentDescription + EVENTSUFFIX_FOCUSED_CHANGED, ParentBXActivity, null);
		}

		public void PerformSelectedClicked(object sender, EventArgs e) {
			if (SelectedClicked != null) {
				SelectedClicked(sender, e);
			}
		}

		/// <summary>
		/// Replaces InternalCustomData with the handler's result. Without a handler the previous
		/// list stays, which is null until the first load.
		/// </summary>
		public void CustomEvent_InternalDataLoad() {
			if (CustomInternalDataEventHandler != null) {
				myInternalCustomData = CustomInternalDataEventHandler(this, this.ContentDescription + EVENTSUFFIX_INTERNAL_DATA_LOAD);
			}
		}

		#region ICustomControlField Members

		public string CustomFieldName {
			get { return this.ContentDescription; }
		}

		public object CustomValue { get; set; }

		public bool IsCustomControl { get; set; }

		#endregion

		#region  ICustomEvent Members

		public CustomEventHandlerDelegate CustomEventHandler { get; set; }

		public CustomInternalDataEventHandlerDelegate CustomInternalDataEventHandler {
			get;
			set;
		}


		public List<string> ListCustomEvents() {
			List<string> result = new List<string>();
			result.Add(this.ContentDescription + EVENTSUFFIX_EXTERNAL_DATA_LOAD);
			result.Add(this.ContentDescription + EVENTSUFFIX_INTERNAL_DATA_LOAD);
			result.Add(this.ContentDescription + EVENTSUFFIX_FOCUSED_CHANGED);
			return result;
		}

		public void CustomClick() {
			RequestFocus();
		}

		/// <summary>
		/// The list is always stored, but the header is updated and shown only when it exists and
		/// the list is non-empty. A null or empty list does not hide an already visible header.
		/// </summary>
		public void Customization_SetupSortingMethods(List<CustomSortingMethod> sortingMethods) {
			SortingMethods = sortingMethods;
			if (Header != null && SortingMethods != null && SortingMethods.Count > 0) {
				Header.SortingMethods = sortingMethods;
				Header.SetVisible();
			}
		}
		#endregion
		
	}
}
