// Stands in for the Android platform's Android.Views (View, ViewGroup, input events) and Android.Views.InputMethods.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public class View : Java.Lang.Object
	{
		private View focused;
		private bool enabled = true;

		public View(Context context) { Context = context; }

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			if (attrs == null)
				return;
			enabled = attrs.GetAttributeValue(null, "enabled") != "false";
			string visibility = attrs.GetAttributeValue(null, "visibility");
			Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			ContentDescription = attrs.GetAttributeValue(null, "contentDescription");
		}

		public View(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

		protected View(IntPtr javaReference, JniHandleOwnership transfer) { }

		public Context Context { get; }

		public Resources Resources { get { return Context.Resources; } }

		public int Id { get; set; } = -1;

		public ViewGroup Parent { get; internal set; }

		public ViewStates Visibility { get; set; }

		public virtual bool Enabled { get { return enabled; } set { enabled = value; } }

		public bool Focusable { get; set; } = true;

		public bool FocusableInTouchMode { get; set; } = true;

		public bool Pressed { get; set; }

		public string ContentDescription { get; set; }

		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		/// <summary>
		/// Always null; Android returns the window's token while the view is attached.
		/// </summary>
		public IBinder WindowToken { get { return null; } }

		public int Width { get; protected set; }

		public int Height { get; protected set; }

		public int PaddingLeft { get; private set; }

		public int PaddingRight { get; private set; }

		public int NextFocusDownId { get; set; }

		public int NextFocusForwardId { get; set; }

		public int NextFocusLeftId { get; set; }

		public int NextFocusRightId { get; set; }

		public int NextFocusUpId { get; set; }

		public event EventHandler Click;

		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public event EventHandler<TouchEventArgs> Touch;

		public View RootView
		{
			get
			{
				View root = this;
				while (root.Parent != null)
					root = root.Parent;
				return root;
			}
		}

		/// <summary>
		/// Refuses a disabled view; Android's performClick calls the listener regardless of the
		/// enabled state.
		/// </summary>
		public virtual bool PerformClick()
		{
			if (!Enabled || Click == null)
				return false;
			Click(this, EventArgs.Empty);
			return true;
		}

		public bool RequestFocus()
		{
			if (!Focusable || !Enabled || Visibility != ViewStates.Visible)
				return false;
			View root = RootView, old = root.focused;
			if (old != this) {
				root.focused = this;
				if (old != null)
					old.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
				FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
			}
			return true;
		}

		public void ClearFocus()
		{
			View root = RootView;
			if (root.focused == this) {
				root.focused = null;
				FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
			}
		}

		internal void DropLostFocus()
		{
			View root = RootView;
			if (root.focused != null && root.focused.RootView != root)
				root.focused = null;
		}

		internal void AdoptFocus(View child)
		{
			if (child.focused != null && RootView.focused == null)
				RootView.focused = child.focused;
			child.focused = null;
		}

		/// <summary>
		/// Raises Touch even when disabled; Android skips the touch listener on a disabled view.
		/// </summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			TouchEventArgs args = new TouchEventArgs(true, e);
			Touch?.Invoke(this, args);
			return Touch != null && args.Handled || OnTouchEvent(e);
		}

		/// <summary>
		/// Clicks on any Up event; Android clicks only after a press that stays inside the view.
		/// </summary>
		public virtual bool OnTouchEvent(MotionEvent e) { return e.Action == MotionEventActions.Up && PerformClick(); }

		/// <summary>
		/// Returns this view when both ids are -1; Android returns null for a lookup of -1.
		/// </summary>
		public virtual View FindViewById(int id) { return Id == id ? this : null; }

		public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

		public void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left; PaddingRight = right;
		}

		public void SetBackgroundColor(Color color) { }

		public void SetBackgroundDrawable(Drawable d) { }

		public void SetBackgroundResource(int resid) { }

		public void RefreshDrawableState() { OnCreateDrawableState(0); }

		protected virtual int[] OnCreateDrawableState(int extraSpace) { return new int[extraSpace]; }

		/// <summary>
		/// Starts copying at the first zero and truncates to fit; Android copies after the last
		/// non-zero entry and throws when the array is too short.
		/// </summary>
		protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState)
		{
			int i = Array.IndexOf(baseState, 0);
			if (i >= 0)
				Array.Copy(additionalState, 0, baseState, i, Math.Min(additionalState.Length, baseState.Length - i));
			return baseState;
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

			public bool HasFocus { get; }
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }

			public bool Handled { get; set; }

			public MotionEvent Event { get; }
		}
	}

	public class ViewGroup : View
	{
		private readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }

		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ChildCount { get { return children.Count; } }

		public View GetChildAt(int index) { return index >= 0 && index < children.Count ? children[index] : null; }

		/// <summary>
		/// Moves a child that already has a parent; Android throws instead.
		/// </summary>
		public void AddView(View child)
		{
			child.Parent?.RemoveView(child);
			children.Add(child);
			child.Parent = this;
			AdoptFocus(child);
		}

		public void RemoveView(View child)
		{
			if (children.Remove(child))
				child.Parent = null;
			DropLostFocus();
		}

		internal void RemoveAllViews()
		{
			foreach (View child in children)
				child.Parent = null;
			children.Clear();
			DropLostFocus();
		}

		public override View FindViewById(int id)
		{
			if (Id == id)
				return this;
			foreach (View child in children) {
				View found = child.FindViewById(id);
				if (found != null)
					return found;
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1;
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams(int width, int height) { }
		}
	}

	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum GravityFlags { Right = 5, Bottom = 80 }

	public enum MotionEventActions { Down = 0, Up = 1 }

	public class MotionEvent : Java.Lang.Object
	{
		private readonly float x;

		public MotionEvent(MotionEventActions action, float x) { Action = action; this.x = x; }

		public MotionEventActions Action { get; }

		public float GetX() { return x; }
	}

	[Flags]
	public enum SoftInput { StateHidden = 0x2, StateVisible = 0x4, AdjustResize = 0x10, AdjustPan = 0x20 }

	[Flags]
	public enum ShowAsAction { Never = 0, Always = 2, CollapseActionView = 8 }

	public enum WindowFeatures { NoTitle = 1, IndeterminateProgress = 5, ActionBar = 8 }
}

namespace Android.Views.InputMethods
{
	public enum ImeAction { Search = 3, Next = 5, Done = 6 }

	[Flags]
	public enum HideSoftInputFlags { }

	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { return false; }
	}
}
