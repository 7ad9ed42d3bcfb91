// Stands in for the Android platform's Android.Widget (widgets, lists and adapters; Toast lives with the core part).
using System;
using System.Collections;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public class TextView : View
	{
		private string text = "";
		private float textSize = 14;
		private Drawable[] compoundDrawables = new Drawable[4];

		public TextView(Context context) : base(context) { }

		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { text = attrs?.GetAttributeValue(null, "text") ?? ""; }

		public TextView(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public string Text
		{
			get { return text; }
			set
			{
				text = value ?? "";
				TextChanged?.Invoke(this, new TextChangedEventArgs());
			}
		}

		public InputTypes InputType { get; set; }

		public IKeyListener KeyListener { get; set; }

		public GravityFlags Gravity { get; set; }

		/// <summary>
		/// Fixed at 1.5 times the text size, so 14 gives 21; Android derives it from font metrics
		/// and line spacing.
		/// </summary>
		public int LineHeight { get { return (int)(textSize * 1.5f); } }

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public event EventHandler<EditorActionEventArgs> EditorAction;

		public void SetText(int resid) { Text = Context.GetString(resid); }

		public void SetText(string text, BufferType type) { Text = text; }

		/// <summary>
		/// Only raises EditorAction; Android, when no handler consumes the action, also applies its
		/// default, such as moving focus for Next.
		/// </summary>
		public void OnEditorAction(ImeAction actionCode)
		{
			EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode));
		}

		/// <summary>
		/// Ignores the unit; Android converts the size to pixels by it.
		/// </summary>
		public void SetTextSize(ComplexUnitType unit, float size) { textSize = size; }

		public void SetTextAppearance(Context context, int resId) { }

		public void SetSingleLine() { }

		public void SetSingleLine(bool singleLine) { }

		public void SetSelectAllOnFocus(bool selectAllOnFocus) { }

		public void SetTextIsSelectable(bool selectable) { }

		public void SetWidth(int pixels) { Width = pixels; }

		public Drawable[] GetCompoundDrawables() { return (Drawable[])compoundDrawables.Clone(); }

		public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom)
		{
			compoundDrawables = new[] { left, top, right, bottom };
		}

		/// <summary>
		/// Fixes every given drawable's bounds at 24 by 24; Android uses each drawable's intrinsic
		/// size.
		/// </summary>
		public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
		{
			foreach (Drawable d in new[] { left, top, right, bottom })
				d?.SetBounds(0, 0, 24, 24);
			SetCompoundDrawables(left, top, right, bottom);
		}

		public enum BufferType { Normal = 0 }

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId) { Handled = handled; ActionId = actionId; }

			public bool Handled { get; set; }

			public ImeAction ActionId { get; }
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { }

		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public EditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { }

		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Button(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
	}

	public interface ICheckable
	{
		bool Checked { get; set; }

		void Toggle();
	}

	public class CompoundButton : Button
	{
		public CompoundButton(Context context) : base(context) { }

		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Checked = attrs != null && attrs.GetAttributeValue(null, "checked") == "true";
		}

		public CompoundButton(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

		private bool isChecked;

		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public void Toggle() { Checked = !Checked; }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

			public bool IsChecked { get; }
		}

		/// <summary>
		/// Checks the enabled state and always returns true; Android toggles regardless and returns
		/// whether a click listener ran.
		/// </summary>
		public override bool PerformClick()
		{
			if (!Enabled)
				return false;
			Toggle();
			base.PerformClick();
			return true;
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }

		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Switch(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		public string TextOn { get; set; }

		public string TextOff { get; set; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Drawable Drawable { get; private set; }

		public void SetImageDrawable(Drawable drawable) { Drawable = drawable; }

		/// <summary>
		/// Leaves Drawable unchanged; Android shows the resource's image.
		/// </summary>
		public void SetImageResource(int resId) { }

		public void SetAdjustViewBounds(bool adjustViewBounds) { }
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { }
	}

	public enum Orientation { Horizontal = 0 }

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }

		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		public Orientation Orientation { get; set; }

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }

		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class DatePicker : View
	{
		public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public DateTime DateTime { get; set; } = DateTime.Today;

		public bool CalendarViewShown { get; set; }
	}

	public class TimePicker : View
	{
		public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Java.Lang.Integer CurrentHour { get; set; } = new Java.Lang.Integer(DateTime.Now.Hour);

		public Java.Lang.Integer CurrentMinute { get; set; } = new Java.Lang.Integer(DateTime.Now.Minute);

		public void SetIs24HourView(Java.Lang.Boolean is24HourView) { }
	}

	public class SearchView : View
	{
		public SearchView(Context context) : base(context) { }

		public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

		public class QueryTextChangeEventArgs : EventArgs
		{
			public bool Handled { get; set; }

			public string NewText { get; }
		}
	}

	public interface IAdapter
	{
		int Count { get; }

		Java.Lang.Object GetItem(int position);

		long GetItemId(int position);

		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter { }

	public interface ISpinnerAdapter : IAdapter { }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		public abstract int Count { get; }

		public virtual bool HasStableIds { get { return false; } }

		public abstract Java.Lang.Object GetItem(int position);

		public abstract long GetItemId(int position);

		public abstract View GetView(int position, View convertView, ViewGroup parent);

		/// <summary>
		/// Empty here; Android tells the attached views to refresh.
		/// </summary>
		public virtual void NotifyDataSetChanged() { }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }

		public override Java.Lang.Object GetItem(int position) { return new Java.Lang.Object(this[position]); }
	}

	public class ArrayAdapter : BaseAdapter
	{
		private readonly Context context;
		private readonly IList objects;

		/// <summary>
		/// Ignores the layout resource; Android inflates it for each row.
		/// </summary>
		public ArrayAdapter(Context context, int textViewResourceId, IList objects)
		{
			this.context = context;
			this.objects = objects;
		}

		public override int Count { get { return objects.Count; } }

		public override Java.Lang.Object GetItem(int position) { return new Java.Lang.Object(objects[position]); }

		public override long GetItemId(int position) { return position; }

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			TextView view = convertView as TextView ?? new TextView(context);
			view.Text = Convert.ToString(objects[position]);
			return view;
		}
	}

	public interface IExpandableListAdapter
	{
		int GroupCount { get; }

		View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

		int GetChildrenCount(int groupPosition);

		View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
	}

	public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
	{
		public abstract int GroupCount { get; }

		public abstract bool HasStableIds { get; }

		public abstract Java.Lang.Object GetGroup(int groupPosition);

		public abstract long GetGroupId(int groupPosition);

		public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

		public abstract int GetChildrenCount(int groupPosition);

		public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);

		public abstract long GetChildId(int groupPosition, int childPosition);

		public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

		public abstract bool IsChildSelectable(int groupPosition, int childPosition);
	}

	public abstract class AdapterView : ViewGroup
	{
		internal IAdapter RawAdapter;

		protected AdapterView(Context context) : base(context) { }

		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		internal int SelectedItemPosition { get; set; } = -1;

		public Java.Lang.Object SelectedItem { get { return GetItemAtPosition(SelectedItemPosition); } }

		public event EventHandler<ItemClickEventArgs> ItemClick;

		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public Java.Lang.Object GetItemAtPosition(int position)
		{
			return RawAdapter == null || position < 0 || position >= RawAdapter.Count ? null : RawAdapter.GetItem(position);
		}

		public virtual void SetSelection(int position) { SelectedItemPosition = position; }

		/// <summary>
		/// Passes only the position; Android gives the listener the parent, row view, position and
		/// id.
		/// </summary>
		public bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(position));
			return true;
		}

		internal void RaiseItemSelected(int position)
		{
			ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(int position) { Position = position; }

			public int Position { get; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs(int position) : base(position) { }
		}
	}

	public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
	{
		protected AdapterView(Context context) : base(context) { }

		protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		protected AdapterView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public T Adapter
		{
			get { return RawAdapter as T; }
			set
			{
				RawAdapter = value;
				// Selects row 0 of a non-empty Spinner without raising ItemSelected; Android
				// reports that first selection after layout.
				SelectedItemPosition = this is Spinner && value != null && value.Count > 0 ? 0 : -1;
			}
		}
	}

	public class ListView : AdapterView<IListAdapter>
	{
		public ListView(Context context) : base(context) { }

		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public ListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

		protected ListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		/// <summary>
		/// Adds the header as a child view; Android places it in the list above the adapter's rows.
		/// </summary>
		public void AddHeaderView(View v) { AddView(v); }
	}

	public class ExpandableListView : ListView
	{
		public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public IExpandableListAdapter ExpandableListAdapter { get; private set; }

		public void SetAdapter(IExpandableListAdapter adapter) { ExpandableListAdapter = adapter; }
	}

	public class Spinner : AdapterView<ISpinnerAdapter>
	{
		public Spinner(Context context) : base(context) { }

		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public Spinner(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

		/// <summary>
		/// Raises ItemSelected at once and only on a change; Android delivers it later, after
		/// layout.
		/// </summary>
		public override void SetSelection(int position)
		{
			if (position == SelectedItemPosition)
				return;
			base.SetSelection(position);
			RaiseItemSelected(position);
		}
	}
}
