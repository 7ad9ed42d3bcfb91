// Stands in for the Android platform's system services: Android.OS, Android.Runtime, Android.Net(.Wifi), shared preferences, Android.Provider, Android.Locations, Android.Database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Android.App;
using Android.Content;

namespace Android
{
	public sealed class Resource
	{
		public sealed class Attribute
		{
			public const int StateChecked = 16842912;
		}

		public sealed class Id
		{
			public const int Content = 16908290;
			public const int Home = 16908332;
		}
	}
}

namespace Android.OS
{
	public interface IBinder
	{
	}

	public interface IParcelable
	{
	}

	public class Bundle : Java.Lang.Object
	{
	}

	public class Looper : Java.Lang.Object
	{
	}

	public static class Build
	{
		public static string Model { get { return "Device"; } }
	}

	public static class Process
	{
		public static int MyPid() { return System.Environment.ProcessId; }

		public static int MyUid() { return 10001; }
	}

	public static class Environment
	{
		public static string DirectoryPictures { get { return "Pictures"; } }

		public static Java.IO.File GetExternalStoragePublicDirectory(string type) { return new Java.IO.File(Path.Combine(AppHost.DataDir, "sdcard", type)); }
	}

	public class Handler : Java.Lang.Object
	{
		public bool PostDelayed(Action action, long delayMillis)
		{
			AppHost.Post(action, delayMillis);
			return true;
		}

		public void RemoveCallbacks(Action action) { AppHost.Unpost(action); }
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership { }

	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : System.Attribute
	{
		public ResourceDesignerAttribute(string fullName) { FullName = fullName; }

		public string FullName { get; }

		public bool IsApplication { get; set; }
	}

	public static class ResourceIdManager
	{
		private static bool done;

		public static void UpdateIdValues()
		{
			if (done || AppHost.ResourceType == null)
				return;
			done = true;
			AppHost.ResourceType.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object, Android.OS.IParcelable
	{
		private readonly string text;

		private Uri(string text) { this.text = text; }

		public static Uri Parse(string uriString) { return new Uri(uriString); }

		public static Uri FromFile(Java.IO.File file) { return new Uri("file://" + file.AbsolutePath); }

		public override string ToString() { return text; }
	}

	public class NetworkInfo : Java.Lang.Object
	{
		/// <summary>
		/// Always reports a connection, whatever the host's network state.
		/// </summary>
		public bool IsConnected { get { return true; } }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo();
	}
}

namespace Android.Net.Wifi
{
	public class WifiInfo : Java.Lang.Object
	{
		/// <summary>
		/// A fixed address, whatever network the host is on.
		/// </summary>
		public int IpAddress { get { return 0x0100007F; } }
	}

	public class DhcpInfo : Java.Lang.Object
	{
		public int Netmask = 0x000000FF;
	}

	public class WifiManager : Java.Lang.Object
	{
		public WifiInfo ConnectionInfo { get; } = new WifiInfo();

		public DhcpInfo DhcpInfo { get; } = new DhcpInfo();
	}
}

namespace Android.Content
{
	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);

		ISharedPreferencesEditor PutBoolean(string key, bool value);

		bool Commit();
	}

	public interface ISharedPreferences
	{
		string GetString(string key, string defValue);

		bool GetBoolean(string key, bool defValue);

		ISharedPreferencesEditor Edit();
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		/// <summary>
		/// Each call makes a new object that reloads a JSON file under DataDir, so objects created
		/// earlier do not see later commits. Android instead shares one instance per preferences
		/// file.
		/// </summary>
		public static ISharedPreferences GetDefaultSharedPreferences(Context context) { return new SharedPreferences(); }

		private class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
		{
			private static string FileName { get { return Path.Combine(AppHost.DataDir, "shared_prefs.json"); } }

			private readonly Dictionary<string, string> values = File.Exists(FileName)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName)) : new Dictionary<string, string>();

			public string GetString(string key, string defValue) { return values.TryGetValue(key, out string v) ? v : defValue; }

			public bool GetBoolean(string key, bool defValue) { return values.TryGetValue(key, out string v) ? v == "true" : defValue; }

			/// <summary>
			/// Edit returns the preferences object itself, so each Put takes effect at once, before
			/// Commit. Android's editor holds changes until commit or apply.
			/// </summary>
			public ISharedPreferencesEditor Edit() { return this; }

			public ISharedPreferencesEditor PutString(string key, string value) { values[key] = value; return this; }

			public ISharedPreferencesEditor PutBoolean(string key, bool value) { values[key] = value ? "true" : "false"; return this; }

			public bool Commit()
			{
				File.WriteAllText(FileName, JsonSerializer.Serialize(values));
				return true;
			}
		}
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
		public const string ExtraOutput = "output";
	}

	public static class ContactsContract
	{
		public static class Contacts
		{
			public static Android.Net.Uri ContentUri { get { return Android.Net.Uri.Parse("content://com.android.contacts/contacts"); } }

			public static class InterfaceConsts
			{
				public const string Id = "_id";
			}
		}

		public static class CommonDataKinds
		{
			public static class Email
			{
				public static Android.Net.Uri ContentUri { get { return Android.Net.Uri.Parse("content://com.android.contacts/data/emails"); } }

				public static class InterfaceConsts
				{
					public const string Id = "_id";
					public const string Data = "data1";
				}
			}

			public static class Phone
			{
				public static Android.Net.Uri ContentUri { get { return Android.Net.Uri.Parse("content://com.android.contacts/data/phones"); } }

				public static class InterfaceConsts
				{
					public const string Id = "_id";
					public const string Data = "data1";
				}
			}
		}
	}
}

namespace Android.Locations
{
	public enum Accuracy { NoRequirement = 0 }

	public enum Availability { }

	public interface ILocationListener
	{
		void OnLocationChanged(Location location);

		void OnProviderDisabled(string provider);

		void OnProviderEnabled(string provider);

		void OnStatusChanged(string provider, Availability status, Android.OS.Bundle extras);
	}

	public class Location : Java.Lang.Object
	{
		public double Latitude { get; set; }

		public double Longitude { get; set; }
	}

	public class Address : Java.Lang.Object
	{
		public int MaxAddressLineIndex { get { return -1; } }

		public string GetAddressLine(int index) { return null; }
	}

	public class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
	}

	public class Geocoder : Java.Lang.Object
	{
		public Geocoder(Context context) { }

		/// <summary>
		/// Always returns an empty list, so no address is ever found for a location.
		/// </summary>
		public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) { return new List<Address>(); }
	}

	public class LocationManager : Java.Lang.Object
	{
		/// <summary>
		/// No providers are ever listed, so the app never receives a location here.
		/// </summary>
		public IList<string> GetProviders(Criteria criteria, bool enabledOnly) { return new List<string>(); }

		/// <summary>
		/// The listener is never called, whereas Android reports a location to it once one arrives.
		/// </summary>
		public void RequestSingleUpdate(string provider, ILocationListener listener, Android.OS.Looper looper) { }
	}
}

namespace Android.Database
{
	public interface ICursor
	{
		bool MoveToFirst();

		int GetColumnIndex(string columnName);

		string GetString(int columnIndex);
	}
}
