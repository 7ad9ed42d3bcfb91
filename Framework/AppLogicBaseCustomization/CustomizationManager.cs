// Client-side customization engine: downloads the server's customization data and runs customized events as user queries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BxServiceCommon.Data;

namespace AppLogicBaseCustomization
{
	/// <summary>
	/// Turns the server's customization data into per-page event tables and runs customized events
	/// as user queries. DownloadCustomizationData has to run first: until it does,
	/// GetCustomizationForPage returns pages with no events, and every event call then returns
	/// null. A request is built from the screen's and app logic's values, sent through the service
	/// functions, and the answer is written back to a screen.
	/// </summary>
	public class CustomizationManager
	{
		private readonly ICustomServiceFunctions myServiceFunctions;
		private readonly string myMobileProgramID;
		private readonly bool myIsDebugMode;
		/// <summary>
		/// Stays null until DownloadCustomizationData runs, and each later call replaces it whole.
		/// </summary>
		private CustomizationData myData;

		public CustomizationManager(ICustomServiceFunctions serviceFunctions, string mobileProgramID, bool isDebugMode)
		{
			myServiceFunctions = serviceFunctions;
			myMobileProgramID = mobileProgramID;
			myIsDebugMode = isDebugMode;
		}

		public void DownloadCustomizationData()
		{
			myData = myServiceFunctions.GetCustomizationDataFromServer();
		}

		/// <summary>
		/// Pages match case-insensitively and the first match wins. Each event gets a full name
		/// made of program, page and event; for program "MP", page "Jobs" and event "Start" that is
		/// "MP_Jobs_Start". With no data or no such page, only the IDs are filled in.
		/// </summary>
		public PageCustomizationInfo GetCustomizationForPage(string pageID)
		{
			var info = new PageCustomizationInfo() { MobileProgramID = myMobileProgramID, PageID = pageID };
			var page = myData == null || myData.Pages == null ? null
				: myData.Pages.FirstOrDefault(p => p != null && string.Equals(p.PageID, pageID, StringComparison.OrdinalIgnoreCase));
			if (page == null)
				return info;

			if (page.CustomFields != null)
				info.CustomFields.AddRange(page.CustomFields);
			if (page.SortingMethods != null)
				foreach (var sorting in page.SortingMethods)
					info.CustomSortingMethods[sorting.Key] = sorting.Value;
			if (page.Events != null)
				foreach (var ev in page.Events.Where(e => e != null && !string.IsNullOrEmpty(e.EventName)))
				{
					var fullName = QueryName(info, ev.EventName);
					info.Events.Add(fullName);
					// An empty UserQueryID makes the full name serve as the query ID. The table
					// ignores case, so "Start" and "start" share one entry and the later one wins,
					// though Events lists both.
					info.UserQueryIDs[fullName] = string.IsNullOrEmpty(ev.UserQueryID) ? fullName : ev.UserQueryID;
				}
			return info;
		}

		/// <summary>
		/// Returns null when the page has no such event or the query fails outside debug mode.
		/// Answers go to targetScreen if one is given, else to the source screen: all field values
		/// first, then the clicks, each in the server's order.
		/// </summary>
		public CustomizationEventResult HandleCustomizationEvent(PageCustomizationInfo page, string eventName, IMScreenCustomizationServices sourceScreen,
			IMScreenCustomizationEvents events, IMScreenCustomizationServices targetScreen)
		{
			UserQueryRequest request;
			var results = RunEventQuery(page, eventName, sourceScreen, events, out request);
			if (results == null)
				return null;

			var screen = targetScreen ?? sourceScreen;
			if (screen != null)
			{
				foreach (var field in results.FieldValues ?? new List<UserQueryNamedParameter>())
					screen.Customization_SetFieldValue(field.Name, FieldValue(page, field));
				foreach (var item in results.Clicks ?? new List<string>())
					screen.Customization_Click(item);
			}

			CustomizationEventResultType resultType;
			// The match ignores case, and a null or unknown type becomes NORMAL.
			if (!Enum.TryParse(results.ResultType, true, out resultType))
				resultType = CustomizationEventResultType.NORMAL;
			var result = new CustomizationEventResult() { ResultType = resultType, Message = results.Message };
			if (!string.IsNullOrEmpty(results.PrintingID))
				Print(result, new UserPrintingRequest() { PrintingID = results.PrintingID, Parameters = request.Parameters });
			return result;
		}

		// Prints what the event's result asks for and adds the printing's answer to the result (a plain result then shows it).
		private void Print(CustomizationEventResult result, UserPrintingRequest printData)
		{
			UserPrintingResults printing;
			try
			{
				// If the service functions don't implement ICustomServicePrinting, the cast
				// throws. That error, like any other from the printing, becomes a failed printing
				// that carries the exception's message.
				printing = ((ICustomServicePrinting)myServiceFunctions).UserPrinting(printData);
			}
			catch (Exception ex)
			{
				printing = new UserPrintingResults() { Success = false, Message = ex.Message };
			}
			if (printing == null)
				return;
			result.Message = string.IsNullOrEmpty(result.Message) ? printing.Message : result.Message + " " + printing.Message;
			// Only a NORMAL result changes type here; WARNING, the box types and the rest keep
			// theirs.
			if (result.ResultType == CustomizationEventResultType.NORMAL)
				result.ResultType = printing.Success ? CustomizationEventResultType.INFORMATION : CustomizationEventResultType.WARNING;
		}

		// A value from the server as the field takes it: typed by the page's custom field type, else by the type the server names.
		private static object FieldValue(PageCustomizationInfo page, UserQueryNamedParameter field)
		{
			// Field names are compared case-sensitively. A matching custom field's type wins even
			// when it is null, which then falls to the default case and returns the raw string.
			var custom = page.CustomFields.FirstOrDefault(f => f.FieldName == field.Name);
			string type = custom != null ? custom.FieldType : field.Type;
			if (field.Value == null)
				return null;
			// Parsing runs outside RunEventQuery's try, so a value that doesn't parse throws out
			// of HandleCustomizationEvent even outside debug mode.
			switch (type)
			{
				case "Integer":
				case "Int32":
					return int.Parse(field.Value, CultureInfo.InvariantCulture);
				case "Value":
				case "Measurement":
				case "Quantity":
				case "Percent":
				case "Price":
				case "Decimal":
					// Culture is invariant, so "1.5" gives 1.5 on any device.
					return decimal.Parse(field.Value, CultureInfo.InvariantCulture);
				case "Boolean":
					return bool.Parse(field.Value);
				case "Date":
				case "DateTime":
					return DateTime.Parse(field.Value, CultureInfo.InvariantCulture);
				case "Time":
				case "TimeSpan":
					return TimeSpan.Parse(field.Value, CultureInfo.InvariantCulture);
				default:
					return field.Value;
			}
		}

		/// <summary>
		/// Returns the server's Rows for a data repeater. Nothing is written to the screen, and it
		/// returns null under the same conditions as HandleCustomizationEvent.
		/// </summary>
		public List<string> HandleDataRepeaterInternalCustomizationEvent(PageCustomizationInfo page, string eventName, IMScreenCustomizationServices screen,
			IMScreenCustomizationEvents events)
		{
			UserQueryRequest request;
			var results = RunEventQuery(page, eventName, screen, events, out request);
			return results == null ? null : results.Rows;
		}

		/// <summary>
		/// Builds a request but doesn't send it. Unlike RunEventQuery, a name the page doesn't
		/// configure still gets a request, with the full name used as its query ID.
		/// </summary>
		public UserQueryRequest GetCustomizationRequest(PageCustomizationInfo page, IMScreenCustomizationServices screen, IMScreenCustomizationEvents events, string queryName)
		{
			string queryID;
			var fullName = QueryName(page, queryName);
			if (page == null || !page.UserQueryIDs.TryGetValue(fullName, out queryID))
				queryID = fullName;
			return CreateRequest(queryID, page, screen, events);
		}

		/// <summary>
		/// Walks each source's types from most derived to base, reading public and non-public
		/// properties that carry the attribute. The first property to claim a name keeps it, so
		/// derived types beat base types and earlier sources beat later ones. With SubProperties
		/// "*", a non-null value is spread into "Name.Sub" entries, one per readable public
		/// property.
		/// </summary>
		public Dictionary<string, object> GetALObjectValuesByAttributes(object[] sources, string screenID)
		{
			var values = new Dictionary<string, object>();
			foreach (var source in sources.Where(s => s != null))
			{
				for (var type = source.GetType(); type != null; type = type.BaseType)
				{
					foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var attribute = property.GetCustomAttribute<CustomExposedPropertyAttribute>();
						if (attribute == null || property.GetIndexParameters().Length > 0 || values.ContainsKey(attribute.Name))
							continue;

						var value = property.GetValue(source);
						if (attribute.SubProperties == "*" && value != null)
						{
							foreach (var sub in value.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
								if (sub.CanRead && sub.GetIndexParameters().Length == 0)
									values[attribute.Name + "." + sub.Name] = sub.GetValue(value);
						}
						else
						{
							values[attribute.Name] = value;
						}
					}
				}
			}
			return values;
		}

		private string QueryName(PageCustomizationInfo page, string eventName)
		{
			// A null page leaves the middle empty: "MP__Start".
			return myMobileProgramID + "_" + (page == null ? null : page.PageID) + "_" + eventName;
		}

		/// <summary>
		/// Only events the page configures are run. request stays null when the event isn't
		/// configured or CreateRequest threw.
		/// </summary>
		private UserQueryResults RunEventQuery(PageCustomizationInfo page, string eventName, IMScreenCustomizationServices screen, IMScreenCustomizationEvents events,
			out UserQueryRequest request)
		{
			string queryID;
			request = null;
			if (page == null || !page.UserQueryIDs.TryGetValue(QueryName(page, eventName), out queryID))
				return null;

			try
			{
				request = CreateRequest(queryID, page, screen, events);
				return myServiceFunctions.ExecuteUserQuery(request);
			}
			catch (Exception)
			{
				// In debug mode the error surfaces. Otherwise the event behaves as if it had no
				// customization.
				if (myIsDebugMode)
					throw;
				return null;
			}
		}

		/// <summary>
		/// Values merge in this order: screen fields, then ExternalScreenFields, then the app
		/// logic's object values, with later ones winning per case-sensitive key. If a screen has
		/// "Qty"=5 and the app logic has "Qty"=6, the request carries Qty "6".
		/// </summary>
		private UserQueryRequest CreateRequest(string queryID, PageCustomizationInfo page, IMScreenCustomizationServices screen, IMScreenCustomizationEvents events)
		{
			var request = new UserQueryRequest() { UserQueryID = queryID };
			var values = new Dictionary<string, object>();
			if (screen != null)
				foreach (var value in (screen.Customization_GetFieldValues() ?? new Dictionary<string, object>()).Concat(screen.ExternalScreenFields ?? new Dictionary<string, object>()))
					values[value.Key] = value.Value;
			if (events != null)
				foreach (var value in events.Customization_GetALObjectValues(page == null ? null : page.PageID) ?? new Dictionary<string, object>())
					values[value.Key] = value.Value;
			foreach (var value in values)
				request.Parameters.Add(UserQueryNamedParameterUtil.Serialize(value.Key, value.Value));
			return request;
		}
	}
}
