// Stands in for the Android platform's app host: activity stack, UI message queue on a virtual clock, the app's resources, device output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Widget;

[assembly: InternalsVisibleTo("Device")]

namespace Android.App
{
	internal static class AppHost
	{
		internal static readonly List<Activity> Stack = new List<Activity>();
		private static readonly List<(long Due, long Seq, Action Run)> queue = new List<(long, long, Action)>();
		private static readonly Dictionary<string, Dictionary<int, string>> names = new Dictionary<string, Dictionary<int, string>>();
		private static readonly Dictionary<string, XElement> layouts = new Dictionary<string, XElement>();
		private static Dictionary<string, string> strings;
		private static string packageName;
		private static long seq;

		internal static Action<string> Output = Console.WriteLine;
		internal static Assembly AppAssembly;
		internal static Type ResourceType;
		internal static string DataDir = Path.GetFullPath("device-data");
		internal static Application Application = new Application();
		internal static Resources Resources = new Resources();
		internal static long Now;

		internal static string FilesDir { get { return Directory.CreateDirectory(Path.Combine(DataDir, "files")).FullName; } }

		internal static string PackageName
		{
			get
			{
				if (packageName == null)
					using (Stream manifest = AppAssembly?.GetManifestResourceStream("AndroidManifest.xml"))
						packageName = manifest != null ? (string)XDocument.Load(manifest).Root.Attribute("package") : "app";
				return packageName;
			}
		}

		internal static Activity Top { get { return Stack.LastOrDefault(a => !a.finishing); } }

		internal static DialogFragment TopDialog { get { return Top?.FragmentManager.dialogs.LastOrDefault(); } }

		internal static void Start(Assembly app, string dataDir)
		{
			AppAssembly = app;
			ResourceDesignerAttribute designer = app.GetCustomAttribute<ResourceDesignerAttribute>();
			ResourceType = designer != null && designer.IsApplication ? app.GetType(designer.FullName, true) : null;
			DataDir = Directory.CreateDirectory(dataDir).FullName;
			ResourceIdManager.UpdateIdValues();
			Type main = app.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			if (main == null)
				Print("no launcher activity in " + app.GetName().Name);
			else
				StartActivity(Application, new Intent(Application, main), -1);
			RunIdle();
		}

		internal static void Print(string line) { Output?.Invoke(line); }

		/// <summary>
		/// An exception thrown by a callback is printed and swallowed, and the run goes on, whereas
		/// on Android an uncaught exception ends the app.
		/// </summary>
		internal static void Guard(Action action)
		{
			try {
				action();
			}
			catch (Exception e) {
				Print("crash: " + e.GetType().Name + ": " + e.Message);
				Console.Error.WriteLine(e);
			}
		}

		/// <summary>
		/// Callbacks wait on the virtual clock Now and run only when RunIdle or Advance drains the
		/// queue, not after real time passes as on Android's main looper.
		/// </summary>
		internal static void Post(Action action, long delayMillis)
		{
			lock (queue)
				queue.Add((Now + Math.Max(0, delayMillis), seq++, action));
		}

		internal static void Unpost(Action action)
		{
			lock (queue)
				queue.RemoveAll(q => q.Run == action);
		}

		private static bool RunNext(long until)
		{
			(long Due, long Seq, Action Run) next;
			lock (queue) {
				next = queue.Where(q => q.Due <= until).OrderBy(q => q.Due).ThenBy(q => q.Seq).FirstOrDefault();
				if (next.Run == null)
					return false;
				queue.Remove(next);
			}
			Now = Math.Max(Now, next.Due);
			Guard(next.Run);
			return true;
		}

		internal static void RunIdle() { Advance(0); }

		internal static void Advance(long millis)
		{
			long until = Now + millis;
			for (int n = 0; n < 10000 && RunNext(until); n++) {
			}
			Now = Math.Max(Now, until);
		}

		internal static void StartActivity(Context from, Intent intent, int requestCode)
		{
			if (intent.Component != null)
				Post(() => Launch(intent, from as Activity, requestCode), 0);
			else if (intent.Action == Android.Provider.MediaStore.ActionImageCapture) {
				string file = intent.extras[Android.Provider.MediaStore.ExtraOutput].ToString().Replace("file://", "");
				File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
				Print("camera: " + Path.GetFileName(file));
				Post(() => (from as Activity)?.DeliverResult(requestCode, Result.Ok), 0);
			}
			else
				Print("intent: " + intent.Action + " " + (intent.Data?.ToString() ?? string.Join(",", (intent.extras.GetValueOrDefault(Intent.ExtraEmail) as string[]) ?? new string[0])));
		}

		private static void Launch(Intent intent, Activity caller, int requestCode)
		{
			Activity top = Top;
			Activity existing = Stack.LastOrDefault(a => !a.finishing && a.GetType() == intent.Component);
			if ((intent.Flags & ActivityFlags.ClearTop) != 0 && existing != null) {
				if (existing == top)
					return;
				top.Pause();
				List<Activity> above = Stack.Skip(Stack.IndexOf(existing) + 1).ToList();
				foreach (Activity a in above) {
					a.finishing = true;
					Stack.Remove(a);
				}
				existing.Restart(null);
				for (int i = above.Count - 1; i >= 0; i--)
					above[i].Destroy();
				return;
			}
			Activity next = (Activity)intent.Component.GetConstructor(Type.EmptyTypes).Invoke(BindingFlags.DoNotWrapExceptions, null, null, null);
			next.Intent = intent;
			if (requestCode >= 0) {
				next.resultTo = caller;
				next.requestCode = requestCode;
			}
			top?.Pause();
			Stack.Add(next);
			next.Create();
			next.Resume();
			if (top == null)
				return;
			if (top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) {
				top.finishing = true;
				Stack.Remove(top);
				top.Destroy();
			}
		}

		internal static void Finish(Activity activity)
		{
			if (activity.finishing)
				return;
			activity.finishing = true;
			Post(() => Remove(activity), 0);
		}

		private static void Remove(Activity activity)
		{
			if (!Stack.Contains(activity))
				return;
			activity.Pause();
			Stack.Remove(activity);
			Activity below = Top;
			if (below != null && !below.resumed)
				below.Restart(activity);
			activity.Destroy();
		}

		internal static void DialogShown(DialogFragment fragment)
		{
			TextView message = Views(fragment.dialog?.view, false).OfType<TextView>().FirstOrDefault(v => NameOf("Id", v.Id) == "TextMessage");
			if (message != null)
				Print("message: " + message.Text);
		}

		// The view and the views under it; shownOnly leaves out views that are not visible, with all under them.
		internal static IEnumerable<View> Views(View view, bool shownOnly)
		{
			if (view == null || shownOnly && view.Visibility != ViewStates.Visible)
				yield break;
			yield return view;
			ViewGroup group = view as ViewGroup;
			for (int i = 0; group != null && i < group.ChildCount; i++)
				foreach (View child in Views(group.GetChildAt(i), shownOnly))
					yield return child;
		}

		internal static string NameOf(string kind, int id)
		{
			Dictionary<int, string> map;
			if (!names.TryGetValue(kind, out map)) {
				map = new Dictionary<int, string>();
				foreach (FieldInfo f in ResourceType?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
					map.TryAdd(Convert.ToInt32(f.GetValue(null)), f.Name);
				names[kind] = map;
			}
			string name;
			return map.TryGetValue(id, out name) ? name : null;
		}

		internal static int IdOf(string kind, string name)
		{
			object value = ResourceType?.GetNestedType(kind)?.GetField(name)?.GetValue(null);
			return value == null ? -1 : Convert.ToInt32(value);
		}

		internal static string GetString(int id)
		{
			string name = NameOf("String", id);
			if (name == null)
				throw new KeyNotFoundException("String resource ID #0x" + id.ToString("x") + " not found");
			return StringNamed(name);
		}

		internal static string StringNamed(string name)
		{
			if (strings == null) {
				strings = new Dictionary<string, string>();
				foreach (string file in AppAssembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/") && n.EndsWith(".xml")))
					using (Stream stream = AppAssembly.GetManifestResourceStream(file))
						foreach (XElement e in XDocument.Load(stream).Root.Elements("string"))
							strings[(string)e.Attribute("name")] = Unescape(e.Value);
			}
			string text;
			if (!strings.TryGetValue(name, out text))
				throw new KeyNotFoundException("String resource " + name + " not found");
			return text;
		}

		private static string Unescape(string value)
		{
			value = value.Trim();
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
				value = value.Substring(1, value.Length - 2);
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < value.Length; i++) {
				char c = value[i];
				if (c == '\\' && i + 1 < value.Length) {
					c = value[++i];
					c = c == 'n' ? '\n' : c == 't' ? '\t' : c;
				}
				text.Append(c);
			}
			return text.ToString();
		}

		internal static XElement LoadLayout(int id)
		{
			string name = NameOf("Layout", id);
			if (name == null)
				throw new KeyNotFoundException("Layout resource ID #0x" + id.ToString("x") + " not found");
			XElement layout;
			if (!layouts.TryGetValue(name, out layout)) {
				string file = AppAssembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, "Resources/layout/" + name + ".xml", StringComparison.OrdinalIgnoreCase));
				if (file == null)
					throw new FileNotFoundException("layout " + name + ".xml is not embedded");
				using (Stream stream = AppAssembly.GetManifestResourceStream(file))
					layouts[name] = layout = XDocument.Load(stream).Root;
			}
			return layout;
		}
	}
}
