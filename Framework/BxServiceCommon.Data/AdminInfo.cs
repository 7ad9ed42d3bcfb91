// Server administration data: server version, company and number/date formats.
namespace BxServiceCommon.Data
{
	/// <summary>
	/// The five digit counts match the type names FieldValue parses as decimal: Value, Quantity,
	/// Measurement, Price and Percent.
	/// </summary>
	public class AdminInfo
	{
		public int ServerVersionMajor { get; set; }
		public int ServerVersionMinor { get; set; }
		public int ServerVersionBuild { get; set; }
		public int ServerVersionRevision { get; set; }
		public string ApplicationName { get; set; }
		public string CompanyName { get; set; }
		public string Language { get; set; }
		public string DateFormatString { get; set; }
		public string TimeFromatString { get; set; }
		public string DateSeparator { get; set; }
		public string TimeSeparator { get; set; }
		public string DecimalSeparator { get; set; }
		public string ThousandSeparator { get; set; }
		public string SystemCurrency { get; set; }
		public int SystemCurrencyPosition { get; set; }
		public int ValueDigits { get; set; }
		public int QuantityDigits { get; set; }
		public int MeasurementDigits { get; set; }
		public int PriceDigits { get; set; }
		public int PercentDigits { get; set; }
	}
}
