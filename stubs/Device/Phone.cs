// The phone: starts the app's launcher activity on the Android stand-in and runs one device command at a time, returning what it printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Device
{
	public class Phone
	{
		public string Start(string dataDir) { return Capture(() => AppHost.Start(Assembly.Load("FensanixOperator"), dataDir)); }

		public string Run(string commandLine) { return Capture(() => Execute(commandLine.Trim())); }

		private static string Capture(Action action)
		{
			StringBuilder text = new StringBuilder();
			Action<string> old = AppHost.Output;
			AppHost.Output = line => text.Append(line).Append('\n');
			try {
				AppHost.Guard(action);
				AppHost.RunIdle();
			}
			finally {
				AppHost.Output = old;
			}
			return text.ToString();
		}

		private static void Print(string line) { AppHost.Print(line); }

		private static void Execute(string line)
		{
			string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			Activity top = AppHost.Top;
			View view;
			if (words.Length == 0)
				return;
			if (top == null && words[0] != "wait") {
				Print("no window");
				return;
			}
			if (words[0] != "screen" && words[0] != "wait")
				top.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 0));
			switch (words[0]) {
				case "screen":
					Screen();
					break;
				case "type":
					if ((view = Find(words, 2)) != null)
						Type(view, words.Length > 2 ? words[2] : "");
					break;
				case "click":
					if ((view = Find(words, 2)) != null)
						view.PerformClick();
					break;
				case "pick":
					if ((view = Find(words, 2)) != null) {
						view.RequestFocus();
						view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, view.Width - view.PaddingRight - 1));
						view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, view.Width - view.PaddingRight - 1));
					}
					break;
				case "item":
					if ((view = Find(words, 3)) != null)
						Item(view, int.Parse(words[2], CultureInfo.InvariantCulture));
					break;
				case "menu":
					Menu(top, line.Substring(4).Trim());
					break;
				case "up":
					if (AppHost.TopDialog == null && top.ActionBar.homeAsUp)
						top.OnOptionsItemSelected(new MenuItem(Android.Resource.Id.Home, ""));
					else
						Print("no up");
					break;
				case "back":
					if (AppHost.TopDialog != null)
						AppHost.TopDialog.Dismiss();
					else
						top.OnBackPressed();
					break;
				case "wait":
					AppHost.Advance((long)(double.Parse(words[1], CultureInfo.InvariantCulture) * 1000));
					break;
				default:
					Print("unknown command: " + line);
					break;
			}
		}

		private static View Root { get { return AppHost.TopDialog != null ? AppHost.TopDialog.dialog?.view : AppHost.Top.Content; } }

		private static View Find(string[] words, int count)
		{
			if (words.Length < count) {
				Print("missing argument: " + string.Join(" ", words));
				return null;
			}
			int id = AppHost.IdOf("Id", words[1]);
			List<View> shown = AppHost.Views(Root, true).ToList();
			View view = (id == -1 ? null : shown.FirstOrDefault(v => v.Id == id)) ?? shown.FirstOrDefault(v => v.Id <= 0 && v.ContentDescription == words[1]);
			if (view == null)
				Print("no view: " + words[1]);
			else if (!view.Enabled)
				Print("disabled: " + words[1]);
			return view != null && view.Enabled ? view : null;
		}

		private static void Type(View view, string text)
		{
			if (view is DatePicker)
				((DatePicker)view).DateTime = DateTime.Parse(text, CultureInfo.InvariantCulture);
			else if (view is TimePicker) {
				TimeSpan time = TimeSpan.Parse(text, CultureInfo.InvariantCulture);
				((TimePicker)view).CurrentHour = new Java.Lang.Integer(time.Hours);
				((TimePicker)view).CurrentMinute = new Java.Lang.Integer(time.Minutes);
			}
			else if (view is TextView) {
				view.RequestFocus();
				((TextView)view).Text = text;
				((TextView)view).OnEditorAction(ImeAction.Done);
			}
			else
				Print("not a text field");
		}

		private static void Item(View view, int position)
		{
			IAdapter adapter = (view as AdapterView)?.RawAdapter;
			if (adapter == null || position < 0 || position >= adapter.Count)
				Print("no row " + position);
			else if (view is Spinner)
				((Spinner)view).SetSelection(position);
			else
				((AdapterView)view).PerformItemClick(adapter.GetView(position, null, (ViewGroup)view), position, adapter.GetItemId(position));
		}

		private static void Menu(Activity top, string title)
		{
			MenuItem item = AppHost.TopDialog != null ? null : top.menu?.items.FirstOrDefault(i => string.Equals(i.Title, title, StringComparison.OrdinalIgnoreCase));
			ActionBar.Tab tab = top.ActionBar.tabs.FirstOrDefault(t => string.Equals(t.Text, title, StringComparison.OrdinalIgnoreCase));
			if (item != null)
				top.OnOptionsItemSelected(item);
			else if (tab != null && AppHost.TopDialog == null)
				top.ActionBar.SelectTab(tab);
			else
				Print("no menu: " + title);
		}

		private static string Texts(View row)
		{
			return string.Join(" | ", AppHost.Views(row, true).OfType<TextView>().Select(t => (OneLine(t.Text) + (t is CompoundButton ? (((CompoundButton)t).Checked ? " on" : " off") : "")).Trim()).Where(t => t.Length > 0));
		}

		private static string OneLine(string text) { return text.Replace("\r", "").Replace("\n", "\\n"); }

		private static void Screen()
		{
			DialogFragment dialog = AppHost.TopDialog;
			Activity top = AppHost.Top;
			Print(dialog != null ? dialog.GetType().Name : top.GetType().Name + " \"" + top.Title + "\"" + (string.IsNullOrEmpty(top.ActionBar.Subtitle) ? "" : " \"" + top.ActionBar.Subtitle + "\""));
			if (dialog == null && top.menu != null && top.menu.items.Count > 0)
				Print("menu: " + string.Join(" | ", top.menu.items.Select(i => i.Title)));
			if (dialog == null && top.ActionBar.tabs.Count > 0)
				Print("tabs: " + string.Join(" | ", top.ActionBar.tabs.Select(t => t.Text)));
			foreach (View view in AppHost.Views(Root, true)) {
				string name = AppHost.NameOf("Id", view.Id) ?? (view.Id <= 0 ? view.ContentDescription : null);
				if (name == null)
					continue;
				StringBuilder line = new StringBuilder(name + " " + view.GetType().Name);
				if (view is CompoundButton)
					line.Append(((CompoundButton)view).Checked ? " on" : " off");
				if (view is TextView)
					line.Append(" \"" + OneLine(((TextView)view).Text) + "\"");
				if (view is DatePicker)
					line.Append(" " + ((DatePicker)view).DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
				if (view is TimePicker)
					line.Append(" " + (int)((TimePicker)view).CurrentHour + ":" + ((int)((TimePicker)view).CurrentMinute).ToString("00"));
				if (!view.Enabled)
					line.Append(" disabled");
				Print(line.ToString());
				Rows(view);
			}
		}

		private static void Rows(View view)
		{
			ExpandableListView tree = view as ExpandableListView;
			IExpandableListAdapter groups = tree?.ExpandableListAdapter;
			for (int g = 0; groups != null && g < groups.GroupCount; g++) {
				Print("  [" + g + "] " + Texts(groups.GetGroupView(g, true, null, tree)));
				for (int c = 0; c < groups.GetChildrenCount(g); c++)
					Print("    [" + g + "." + c + "] " + Texts(groups.GetChildView(g, c, c == groups.GetChildrenCount(g) - 1, null, tree)));
			}
			IAdapter adapter = groups != null ? null : (view as AdapterView)?.RawAdapter;
			for (int i = 0; adapter != null && i < adapter.Count; i++)
				Print("  [" + i + "] " + Texts(adapter.GetView(i, null, (ViewGroup)view)));
		}
	}
}
