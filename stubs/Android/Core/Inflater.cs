// Stands in for the Android platform's layout inflater, options menu, window and toast (Android.Views / Android.Widget.Toast).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Util;

namespace Android.Views
{
	public class LayoutInflater : Java.Lang.Object
	{
		private const string AndroidNs = "http://schemas.android.com/apk/res/android";
		private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		private readonly Context context;

		internal LayoutInflater(Context context) { this.context = context; }

		public View Inflate(int resource, ViewGroup root)
		{
			View view = Build(AppHost.LoadLayout(resource));
			if (root == null)
				return view;
			root.AddView(view);
			return root;
		}

		private View Build(XElement element)
		{
			Type type = ViewType(element.Name.LocalName);
			ConstructorInfo ctor = type?.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, new[] { typeof(Context), typeof(IAttributeSet) });
			if (ctor == null)
				throw new InvalidOperationException("layout: cannot create view " + element.Name.LocalName);
			View view = (View)ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, new object[] { context, new AttributeSet(element) }, null);
			string id = (string)element.Attribute(XName.Get("id", AndroidNs));
			if (id != null)
				view.Id = AppHost.IdOf("Id", id.Substring(id.IndexOf('/') + 1));
			foreach (XElement child in element.Elements())
				((ViewGroup)view).AddView(Build(child));
			return view;
		}

		private static Type ViewType(string name)
		{
			Type type;
			if (types.TryGetValue(name, out type))
				return type;
			if (name.Contains('.'))
				type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null);
			else
				type = typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
			if (type != null)
				types[name] = type;
			return type;
		}

		private class AttributeSet : IAttributeSet
		{
			private readonly XAttribute[] attributes;

			public AttributeSet(XElement element) { attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }

			public string GetAttributeValue(string namespaceUri, string name)
			{
				XAttribute a = attributes.FirstOrDefault(x => x.Name.LocalName == name && (namespaceUri == null || x.Name.NamespaceName == namespaceUri));
				return a == null ? null : Resolve(a.Value);
			}

			private static string Resolve(string value) { return value.StartsWith("@string/") ? AppHost.StringNamed(value.Substring(8)) : value; }
		}
	}

	public interface IMenuItem
	{
		int ItemId { get; }

		IMenuItem SetIcon(int iconRes);

		IMenuItem SetActionView(View view);

		void SetShowAsAction(ShowAsAction actionEnum);
	}

	public interface IMenu
	{
		IMenuItem Add(int groupId, int itemId, int order, int titleRes);

		IMenuItem Add(int groupId, int itemId, int order, string title);
	}

	internal class MenuItem : Java.Lang.Object, IMenuItem
	{
		public MenuItem(int itemId, string title) { ItemId = itemId; Title = title; }

		public int ItemId { get; }

		public string Title { get; }

		/// <summary>
		/// Icon, action view and show-as-action settings are ignored in this stub, unlike Android,
		/// which applies them to the item.
		/// </summary>
		public IMenuItem SetIcon(int iconRes) { return this; }

		public IMenuItem SetActionView(View view) { return this; }

		public void SetShowAsAction(ShowAsAction actionEnum) { }
	}

	internal class Menu : Java.Lang.Object, IMenu
	{
		internal readonly List<MenuItem> items = new List<MenuItem>();
		private readonly Context context;

		public Menu(Context context) { this.context = context; }

		public IMenuItem Add(int groupId, int itemId, int order, int titleRes) { return Add(groupId, itemId, order, context.GetText(titleRes)); }

		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			MenuItem item = new MenuItem(itemId, title);
			items.Add(item);
			return item;
		}
	}

	public class Window : Java.Lang.Object
	{
		internal Window() { }

		/// <summary>
		/// Always true here, unlike Android, which can return false for an unsupported feature and
		/// throws once content has been set.
		/// </summary>
		public bool RequestFeature(WindowFeatures featureId) { return true; }
	}
}

namespace Android.Widget
{
	public enum ToastLength { Short = 0 }

	public class Toast : Java.Lang.Object
	{
		private readonly string text;

		private Toast(Context context, string text)
		{
			this.text = text;
			View = new TextView(context);
		}

		public Android.Views.View View { get; }

		public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast(context, text); }

		/// <summary>
		/// Gravity and offsets are ignored in this stub, while Android places the toast by them.
		/// </summary>
		public void SetGravity(Android.Views.GravityFlags gravity, int xOffset, int yOffset) { }

		/// <summary>
		/// The text is printed through AppHost.Print rather than shown on screen as Android does.
		/// </summary>
		public void Show() { AppHost.Print("toast: " + text); }
	}
}
