// Stands in for the Android platform's Android.Content (+ .PM, .Res): context, intents, package manager, resources.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Util;
using Android.Views.InputMethods;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags { ClearTop = 0x4000000, SingleTop = 0x20000000 }

	public enum FileCreationMode { Private = 0, WorldReadable = 1 }

	public abstract class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string WifiService = "wifi";

		public Context ApplicationContext { get { return AppHost.Application; } }

		public Resources Resources { get { return AppHost.Resources; } }

		public string PackageName { get { return AppHost.PackageName; } }

		public PackageManager PackageManager { get; } = new PackageManager();

		public Java.IO.File FilesDir { get { return new Java.IO.File(AppHost.FilesDir); } }

		public Java.Lang.Object GetSystemService(string name)
		{
			switch (name) {
				// Each call returns a new manager object, whereas Android hands out the same
				// service instance again for a context.
				case WifiService: return new WifiManager();
				case ConnectivityService: return new ConnectivityManager();
				case InputMethodService: return new InputMethodManager();
				case "location": return new LocationManager();
				default: return null;
			}
		}

		public void StartActivity(Intent intent) { AppHost.StartActivity(this, intent, -1); }

		public string GetString(int resId) { return Resources.GetString(resId); }

		public string GetText(int resId) { return Resources.GetString(resId); }

		public Stream OpenFileInput(string name) { return File.OpenRead(System.IO.Path.Combine(AppHost.FilesDir, name)); }

		// As on current Android versions, files can no longer be created readable by every other app.
		public Stream OpenFileOutput(string name, FileCreationMode mode)
		{
			if (mode == FileCreationMode.WorldReadable)
				throw new System.Security.SecurityException("World-readable files are no longer supported.");
			return File.Create(System.IO.Path.Combine(AppHost.FilesDir, name));
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ExtraEmail = "android.intent.extra.EMAIL";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";
		public const string ExtraText = "android.intent.extra.TEXT";

		internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public Intent(Context packageContext, Type type) { Component = type; }

		public Intent(string action) { Action = action; }

		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public string Action { get; }

		internal Type Component { get; }

		public Android.Net.Uri Data { get; }

		internal ActivityFlags Flags { get; private set; }

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		/// <summary>
		/// The MIME type is ignored and not stored, unlike Android's Intent.setType.
		/// </summary>
		public Intent SetType(string type) { return this; }

		public Intent PutExtra(string name, string value) { return Put(name, value); }

		public Intent PutExtra(string name, string[] value) { return Put(name, value); }

		public Intent PutExtra(string name, IParcelable value) { return Put(name, value); }

		public string GetStringExtra(string name)
		{
			object value;
			return extras.TryGetValue(name, out value) ? value as string : null;
		}

		private Intent Put(string name, object value)
		{
			extras[name] = value;
			return this;
		}
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

	public enum ScreenOrientation { Unspecified = -1, SensorLandscape = 6, SensorPortrait = 7 }

	public enum UiOptions { SplitActionBarWhenNarrow = 1 }

	public class ResolveInfo : Java.Lang.Object
	{
	}

	public class PackageManager : Java.Lang.Object
	{
		public const string FeatureCamera = "android.hardware.camera";

		internal PackageManager() { }

		// The phone has apps for viewing (browser, maps, dialer) and sending (mail), and a camera; no contacts app.
		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			return intent.Action == Intent.ActionView || intent.Action == Intent.ActionSend ? new List<ResolveInfo>() { new ResolveInfo() } : new List<ResolveInfo>();
		}

		public bool HasSystemFeature(string name) { return name == FeatureCamera; }
	}
}

namespace Android.Content.Res
{
	public enum Orientation { Portrait = 1, Landscape = 2 }

	public class Configuration : Java.Lang.Object
	{
		public Orientation Orientation { get; set; } = Orientation.Portrait;
	}

	public class Resources : Java.Lang.Object
	{
		internal Resources() { }

		public Configuration Configuration { get; } = new Configuration();

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

		/// <summary>
		/// Returns the default color for every id, whereas Android returns the color defined for
		/// that id and throws for an unknown one.
		/// </summary>
		public Color GetColor(int id) { return default(Color); }

		/// <summary>
		/// Returns a new empty Drawable for any id, whereas Android loads the resource and throws
		/// for an unknown id.
		/// </summary>
		public Drawable GetDrawable(int id) { return new Drawable(); }

		public string GetString(int id) { return AppHost.GetString(id); }
	}
}
