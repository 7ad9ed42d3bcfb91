// Stands in for the Android platform's Android.App (activities, action bar, dialogs, fragments, application).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	public enum ActionBarNavigationMode { Tabs = 2 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }

		public string Icon { get; set; }

		public string Theme { get; set; }

		public bool MainLauncher { get; set; }

		public bool NoHistory { get; set; }

		public SoftInput WindowSoftInputMode { get; set; }

		public UiOptions UiOptions { get; set; }
	}

	public class Application : Context
	{
	}

	public class Activity : Context
	{
		internal bool resumed, finishing;
		internal Activity resultTo;
		internal int requestCode = -1;
		internal Menu menu;
		private ViewGroup content;
		private ActionBar actionBar;
		private FragmentManager fragmentManager;
		private LayoutInflater inflater;

		public ActionBar ActionBar { get { return actionBar ?? (actionBar = new ActionBar(this)); } }

		public Application Application { get { return AppHost.Application; } }

		public FragmentManager FragmentManager { get { return fragmentManager ?? (fragmentManager = new FragmentManager(this)); } }

		public Intent Intent { get; set; }

		public ScreenOrientation RequestedOrientation { get; set; }

		public LayoutInflater LayoutInflater { get { return inflater ?? (inflater = new LayoutInflater(this)); } }

		public string Title { get; set; }

		internal ViewGroup Content { get { return content ?? (content = new ViewGroup(this) { Id = Android.Resource.Id.Content }); } }

		/// <summary>
		/// Always returns null in this stub; Android returns a cursor over the content provider's
		/// data.
		/// </summary>
		public ICursor ManagedQuery(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) { return null; }

		public View FindViewById(int id) { return Content.FindViewById(id); }

		public T FindViewById<T>(int id) where T : View { return FindViewById(id) as T; }

		/// <summary>
		/// Always returns true without checking, whereas Android reports whether the feature is
		/// supported.
		/// </summary>
		public bool RequestWindowFeature(WindowFeatures featureId) { return true; }

		public void SetContentView(int layoutResID)
		{
			Content.RemoveAllViews();
			Content.AddView(LayoutInflater.Inflate(layoutResID, null));
		}

		public void SetProgressBarIndeterminate(bool indeterminate) { }

		public void SetProgressBarIndeterminateVisibility(bool visible) { }

		public void Finish() { AppHost.Finish(this); }

		public void StartActivityForResult(Intent intent, int requestCode) { AppHost.StartActivity(this, intent, requestCode); }

		public virtual bool DispatchTouchEvent(MotionEvent ev) { return false; }

		public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }

		public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }

		public virtual void OnBackPressed() { Finish(); }

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		protected virtual void OnStart() { }

		protected virtual void OnResume() { }

		protected virtual void OnPause() { }

		protected virtual void OnDestroy() { }

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

		internal void Create() { OnCreate(null); OnStart(); }

		internal void Resume()
		{
			resumed = true;
			OnResume();
			if (menu == null) {
				menu = new Menu(this);
				OnCreateOptionsMenu(menu);
			}
		}

		internal void DeliverResult(int requestCode, Result resultCode) { OnActivityResult(requestCode, resultCode, null); }

		internal void Restart(Activity finished)
		{
			if (finished != null && finished.resultTo == this)
				OnActivityResult(finished.requestCode, Result.Canceled, null);
			OnStart();
			Resume();
		}

		internal void Pause()
		{
			if (!resumed)
				return;
			resumed = false;
			OnPause();
		}

		internal void Destroy()
		{
			Pause();
			if (fragmentManager != null)
				foreach (DialogFragment dialog in fragmentManager.dialogs.ToArray())
					dialog.Dismiss();
			OnDestroy();
		}
	}

	public class ActionBar : Java.Lang.Object
	{
		internal readonly List<Tab> tabs = new List<Tab>();
		internal bool homeAsUp;

		internal ActionBar(Activity activity) { ThemedContext = activity; }

		public Context ThemedContext { get; }

		public ActionBarNavigationMode NavigationMode { get; set; }

		public string Subtitle { get; set; }

		public Tab SelectedTab { get; private set; }

		public Tab NewTab() { return new Tab(); }

		public void AddTab(Tab tab)
		{
			tabs.Add(tab);
			if (SelectedTab == null)
				SelectTab(tab);
		}

		public void SelectTab(Tab tab)
		{
			SelectedTab = tab;
			tab.Raise();
		}

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { homeAsUp = showHomeAsUp; }

		public class Tab : Java.Lang.Object
		{
			internal Tab() { }

			public string Text { get; private set; }

			public event EventHandler<TabEventArgs> TabSelected;

			public Tab SetText(string text)
			{
				Text = text;
				return this;
			}

			internal void Raise() { TabSelected?.Invoke(this, new TabEventArgs()); }
		}

		public class TabEventArgs : EventArgs
		{
		}
	}

	public class Dialog : Java.Lang.Object
	{
		internal View view;

		public Window Window { get; } = new Window();
	}

	public class AlertDialog : Dialog
	{
		public class Builder : Java.Lang.Object
		{
			private View view;

			/// <summary>
			/// The context is ignored in this stub.
			/// </summary>
			public Builder(Context context) { }

			public Builder SetView(View view)
			{
				this.view = view;
				return this;
			}

			public AlertDialog Create() { return new AlertDialog { view = view }; }
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		internal readonly Activity activity;
		internal readonly List<DialogFragment> dialogs = new List<DialogFragment>();

		internal FragmentManager(Activity activity) { this.activity = activity; }
	}

	public class DialogFragment : Java.Lang.Object
	{
		internal Dialog dialog;
		private FragmentManager manager;

		public Activity Activity { get { return manager?.activity; } }

		public virtual void OnDestroy() { }

		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) { return new Dialog(); }

		public void Show(FragmentManager manager, string tag)
		{
			this.manager = manager;
			dialog = OnCreateDialog(null);
			manager.dialogs.Add(this);
			AppHost.DialogShown(this);
		}

		public void Dismiss()
		{
			// OnDestroy is posted to run later, after the dialog is removed, rather than called at
			// once.
			if (manager != null && manager.dialogs.Remove(this))
				AppHost.Post(OnDestroy, 0);
		}
	}
}
