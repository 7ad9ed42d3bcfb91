// The customization of one page (screen) and the result of a customized event.
using System;
using System.Collections.Generic;
using BxServiceCommon.Data;

namespace AppLogicBaseCustomization
{
	/// <summary>
	/// Filled by GetCustomizationForPage. Events holds full names in the form program_page_event,
	/// not the server's bare event names.
	/// </summary>
	public class PageCustomizationInfo
	{
		public string MobileProgramID { get; set; }
		public string PageID { get; set; }
		public List<CustomScreenField> CustomFields { get; set; } = new List<CustomScreenField>();
		public Dictionary<string, List<CustomSortingMethod>> CustomSortingMethods { get; set; } = new Dictionary<string, List<CustomSortingMethod>>();
		public List<string> Events { get; set; } = new List<string>();
		/// <summary>
		/// Keys are full event names, matched ignoring case, and values are the query IDs to run.
		/// </summary>
		internal Dictionary<string, string> UserQueryIDs { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>
	/// NORMAL is the fallback for an unknown server type, and it is the only type a printing
	/// upgrades, to INFORMATION or WARNING.
	/// </summary>
	public enum CustomizationEventResultType
	{
		NORMAL,
		INFORMATION,
		WARNING,
		ERROR,
		INFORMATIONBOX,
		WARNINGBOX,
		ERRORBOX,
		YESNOBOX
	}

	public class CustomizationEventResult
	{
		public CustomizationEventResultType ResultType { get; set; }
		public string Message { get; set; }
	}

	/// <summary>
	/// Name becomes the key in GetALObjectValuesByAttributes. SubProperties "*" spreads the value
	/// into one entry per public property, and any other value, null included, is treated the same
	/// as null.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class CustomExposedPropertyAttribute : Attribute
	{
		public string Name { get; private set; }
		public string SubProperties { get; private set; }

		public CustomExposedPropertyAttribute(string name)
			: this(name, null)
		{
		}

		public CustomExposedPropertyAttribute(string name, string subProperties)
		{
			Name = name;
			SubProperties = subProperties;
		}
	}
}
