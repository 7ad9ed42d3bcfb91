// User queries and user printing: a named request with parameters, and what the server answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace BxServiceCommon.Data
{
	public class UserQueryRequest
	{
		public string UserQueryID { get; set; }
		public List<UserQueryNamedParameter> Parameters { get; set; } = new List<UserQueryNamedParameter>();
	}

	/// <summary>
	/// ResultType is parsed case-insensitively into CustomizationEventResultType. FieldValues are
	/// applied before Clicks, Rows serve only data repeaters, and a non-empty PrintingID starts a
	/// printing.
	/// </summary>
	public class UserQueryResults
	{
		public string ResultType { get; set; }
		public string Message { get; set; }
		public List<UserQueryNamedParameter> FieldValues { get; set; } = new List<UserQueryNamedParameter>();
		public List<string> Clicks { get; set; } = new List<string>();
		public List<string> Rows { get; set; } = new List<string>();
		public string PrintingID { get; set; }
	}

	public class UserQueryNamedParameter
	{
		public string Name { get; set; }
		public string Type { get; set; }
		public string Value { get; set; }
	}

	public static class UserQueryNamedParameterUtil
	{
		/// <summary>
		/// Type is the CLR short name, such as "Int32", "Decimal" or "TimeSpan", which FieldValue's
		/// switch recognizes on the way back. For example, 2.5m gives Type "Decimal" and Value
		/// "2.5", true gives "True", and a TimeSpan of 90 minutes gives "01:30:00". Enums use the
		/// member name, and non-convertible objects become JSON.
		/// </summary>
		public static UserQueryNamedParameter Serialize(string name, object value)
		{
			var parameter = new UserQueryNamedParameter() { Name = name, Type = value == null ? "Null" : value.GetType().Name };
			if (value == null)
				parameter.Value = null;
			else if (value is string || value is Enum)
				parameter.Value = value.ToString();
			else if (value is DateTime)
				parameter.Value = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			else if (value is TimeSpan)
				parameter.Value = ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
			else if (value is IConvertible)
				parameter.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
			else
				parameter.Value = JsonConvert.SerializeObject(value);
			return parameter;
		}
	}

	/// <summary>
	/// The manager fills Parameters with the triggering query's own parameters.
	/// </summary>
	public class UserPrintingRequest
	{
		public string PrintingID { get; set; }
		public List<UserQueryNamedParameter> Parameters { get; set; } = new List<UserQueryNamedParameter>();
	}

	public class UserPrintingResults
	{
		public bool Success { get; set; }
		public string Message { get; set; }
	}
}
