// Customization data of the server: per page its custom fields, customized events and list sorting methods.
using System.Collections.Generic;

namespace BxServiceCommon.Data
{
	/// <summary>
	/// Pages starts empty, but deserialized data can set it to null, which GetCustomizationForPage
	/// allows for.
	/// </summary>
	public class CustomizationData
	{
		public List<CustomizationPage> Pages { get; set; } = new List<CustomizationPage>();
	}

	/// <summary>
	/// PageID is matched case-insensitively. SortingMethods entries are copied into the page info
	/// under the same keys.
	/// </summary>
	public class CustomizationPage
	{
		public string PageID { get; set; }
		public List<CustomScreenField> CustomFields { get; set; } = new List<CustomScreenField>();
		public List<CustomizedEvent> Events { get; set; } = new List<CustomizedEvent>();
		public Dictionary<string, List<CustomSortingMethod>> SortingMethods { get; set; } = new Dictionary<string, List<CustomSortingMethod>>();
	}

	/// <summary>
	/// An empty UserQueryID means the query ID is the full program_page_event name.
	/// </summary>
	public class CustomizedEvent
	{
		public string EventName { get; set; }
		public string UserQueryID { get; set; }
	}

	/// <summary>
	/// FieldType, when the field is matched by name, decides how FieldValue parses server values,
	/// overriding the type the server sends.
	/// </summary>
	public class CustomScreenField
	{
		public string FieldName { get; set; }
		public string Label { get; set; }
		public string FieldType { get; set; }
		public string FieldDisplayType { get; set; }
		public bool ReadOnly { get; set; }
		public string DefaultValue { get; set; }
		public bool IsOnExternalForm { get; set; }
		public string DataRepeater { get; set; }
		public string FolderName { get; set; }
	}

	public class CustomSortingMethod
	{
		public string Description { get; set; }
		public bool IsAscending { get; set; }
		public string Field1 { get; set; }
		public string Field2 { get; set; }
		public string Field3 { get; set; }
		public string Field4 { get; set; }
	}

	public class CustomFieldDefintion
	{
	}

	public class FileData
	{
		public string FileName { get; set; }
		public string File { get; set; }
	}
}
