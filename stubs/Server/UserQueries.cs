// Replacement of the middleware server's customization engine: user queries and user printing defined in the seed as small rules over the parameters sent and the server's data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using BxServiceCommon.Data;

namespace StubServer
{
	// A user query: lookups bind names to server data found by a parameter ("Op": "Operation:TextResource"); the first rule whose If holds answers.
	// Conditions: "{A} op B" (op ==, !=, <, >, <=, >=), joined by " and " / " or ".
	public class UserQuery
	{
		public string ID { get; set; }
		public Dictionary<string, string> Lookups { get; set; } = new Dictionary<string, string>();
		public List<UserQueryRule> Rules { get; set; } = new List<UserQueryRule>();
	}

	public class UserQueryRule
	{
		public string If { get; set; }
		public string Result { get; set; } = "NORMAL";
		public string Message { get; set; }
		public Dictionary<string, string> Set { get; set; } = new Dictionary<string, string>();
		public string Print { get; set; }
	}

	public class PrintLayout
	{
		public string ID { get; set; }
		public string Printer { get; set; }
		public Dictionary<string, string> Lookups { get; set; } = new Dictionary<string, string>();
		public string Text { get; set; }
	}

	public class Printout { public string Printer { get; set; } public string Text { get; set; } }

	public class UserQueries
	{
		private readonly Store store;
		private readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, object> bound = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		private UserQueries(Store store, List<UserQueryNamedParameter> sent, Dictionary<string, string> lookups)
		{
			this.store = store;
			foreach (var p in sent ?? new List<UserQueryNamedParameter>())
				if (p != null && p.Name != null)
				{
					parameters[p.Name] = p.Value;
					types[p.Name] = p.Type;
				}
			foreach (var lookup in lookups ?? new Dictionary<string, string>())
				bound[lookup.Key] = Find(lookup.Value);
		}

		public static UserQueryResults Execute(Store store, UserQueryRequest request)
		{
			var query = store.Data.UserQueries.FirstOrDefault(q => string.Equals(q.ID, request.UserQueryID, StringComparison.OrdinalIgnoreCase));
			if (query == null)
				throw new StoreException(400, "User query " + request.UserQueryID + " is not defined.");
			var engine = new UserQueries(store, request.Parameters, query.Lookups);
			var rule = query.Rules.FirstOrDefault(r => string.IsNullOrEmpty(r.If) || engine.Holds(r.If));
			var results = new UserQueryResults() { ResultType = "NORMAL" };
			if (rule == null)
				return results;
			results.ResultType = rule.Result;
			results.Message = engine.Fill(rule.Message);
			results.PrintingID = rule.Print;
			foreach (var set in rule.Set)
				results.FieldValues.Add(new UserQueryNamedParameter() { Name = set.Key, Type = engine.TypeOf(set.Key), Value = engine.Fill(set.Value) });
			return results;
		}

		public static UserPrintingResults Print(Store store, UserPrintingRequest request)
		{
			var layout = store.Data.PrintLayouts.FirstOrDefault(l => string.Equals(l.ID, request.PrintingID, StringComparison.OrdinalIgnoreCase));
			if (layout == null)
				return new UserPrintingResults() { Success = false, Message = "Print layout " + request.PrintingID + " is not defined." };
			var printout = new Printout() { Printer = layout.Printer, Text = new UserQueries(store, request.Parameters, layout.Lookups).Fill(layout.Text) };
			lock (store)
				store.Data.Printouts.Add(printout);
			return new UserPrintingResults() { Success = true, Message = "Printed on " + printout.Printer + ": " + printout.Text };
		}

		// The type of a field as the request sent it (a field sent empty: String).
		private string TypeOf(string name)
		{
			string type;
			return types.TryGetValue(name, out type) && type != "Null" ? type : "String";
		}

		private object Find(string source)
		{
			var parts = source.Split(':');
			string key = Value(parts[1]);
			if (string.IsNullOrEmpty(key))
				return null;
			switch (parts[0])
			{
				case "Operation":
					return store.Resource(key);
				case "RunningJobs":
					return store.RunningJobs(int.Parse(key, CultureInfo.InvariantCulture));
				default:
					throw new StoreException(400, "Unknown lookup " + source);
			}
		}

		private string Value(string name)
		{
			string value;
			if (parameters.TryGetValue(name, out value))
				return value ?? "";
			int dot = name.IndexOf('.');
			object target;
			if (dot < 0 || !bound.TryGetValue(name.Substring(0, dot), out target))
				return "";
			foreach (var property in name.Substring(dot + 1).Split('.'))
				target = target == null ? null : target.GetType().GetProperty(property)?.GetValue(target);
			return Text(target);
		}

		private static string Text(object value)
		{
			if (value is decimal)
				return ((decimal)value).ToString("0.######", CultureInfo.InvariantCulture);
			if (value is DateTime)
				return ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			return value is IConvertible ? Convert.ToString(value, CultureInfo.InvariantCulture) : value == null || value is IEnumerable ? "" : value.ToString();
		}

		private string Fill(string template)
		{
			return template == null ? null : Regex.Replace(template, @"\{([^}]+)\}", m => Value(m.Groups[1].Value));
		}

		private bool Holds(string condition)
		{
			return Regex.Split(condition, " or ").Any(alternative => Regex.Split(alternative, " and ").All(Compare));
		}

		private bool Compare(string atom)
		{
			var m = Regex.Match(atom, @"^(.*?)\s*(==|!=|<=|>=|<|>)\s*(.*)$");
			if (!m.Success)
				throw new StoreException(400, "Invalid condition " + atom);
			string left = Fill(m.Groups[1].Value.Trim()), right = Fill(m.Groups[3].Value.Trim());
			decimal l, r;
			int order = decimal.TryParse(left, NumberStyles.Number, CultureInfo.InvariantCulture, out l) && decimal.TryParse(right, NumberStyles.Number, CultureInfo.InvariantCulture, out r)
				? l.CompareTo(r) : string.Compare(left, right, StringComparison.OrdinalIgnoreCase);
			switch (m.Groups[2].Value)
			{
				case "==": return order == 0;
				case "!=": return order != 0;
				case "<": return order < 0;
				case ">": return order > 0;
				case "<=": return order <= 0;
				default: return order >= 0;
			}
		}
	}
}
