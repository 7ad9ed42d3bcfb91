/*
 * Formats and parses values for the UI by the device's culture, and converts values to and from
 * culture-independent strings. Initialize must run first. It reads CultureInfo.CurrentUICulture,
 * copies the settings into the supplied AdminInfo and caches the separators, date/time patterns
 * and one NumberFormatInfo per numeric kind in static properties. The other methods read that
 * cached state. ToUIString picks a formatter by runtime type or by a Types value, and the
 * *Parseable methods undo that formatting, including stripping units. The file also holds helpers
 * for Base64 bitmaps, rounding, "text (details)" labels and reflection-based property copying and
 * listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using BxServiceCommon.Data;
using Android.Graphics;
using System.IO;
using Android.Util;
using System.Reflection;

namespace BXMobileClientFramework
{
    public class Utility
    {
		public static string TimeFormatString { get; private set; }
		public static string DateFormatString { get; private set; }        
        /// <summary>
        /// One format per numeric kind. All of them share the culture's separators and differ only
        /// in the decimal digit counts taken from AdminInfo.
        /// </summary>
        private static NumberFormatInfo ValueFormatInfo { get; set; }
        private static NumberFormatInfo QuantityFormatInfo { get; set; }
        private static NumberFormatInfo MeasurementFormatInfo { get; set; }
        private static NumberFormatInfo PriceFormatInfo { get; set; }
        private static NumberFormatInfo PercentFormatInfo { get; set; }
        private static UoMAlignment SystemCurrencyAlignment { get; set; }
        private static string SystemCurrency { get; set; }
		public static string DecimalSeparator { get; private set; }
		public static string ThousandSeparator { get; private set; }
		public static string DateSeparator { get; private set; }
		public static string TimeSeparator { get; private set; }

		/// <summary>
		/// Holds the ten digits plus the culture's decimal and group separators.
		/// </summary>
		public static string AndroidNumericDigits { get; private set; }

		public static void Initialize (AdminInfo adminInfo)
		{
			CultureInfo currentCulture = CultureInfo.CurrentUICulture;
			adminInfo.DateFormatString = currentCulture.DateTimeFormat.ShortDatePattern;
			adminInfo.DateSeparator = currentCulture.DateTimeFormat.DateSeparator;
			adminInfo.DecimalSeparator				= currentCulture.NumberFormat.NumberDecimalSeparator;
			adminInfo.Language						= currentCulture.Name;
			adminInfo.SystemCurrency				= currentCulture.NumberFormat.CurrencySymbol;
			// CurrencyPositivePattern is 0 to 3, meaning "$n", "n$", "$ n" and "n $". It indexes
			// this array to map onto the matching UoMAlignment, so 3 gives PostFixWithSpace.
			adminInfo.SystemCurrencyPosition		= new int[] { (int)UoMAlignment.Prefix, (int)UoMAlignment.PostFix, (int)UoMAlignment.PrefixWithSpace, (int)UoMAlignment.PostFixWithSpace }[currentCulture.NumberFormat.CurrencyPositivePattern];
			adminInfo.ThousandSeparator				= currentCulture.NumberFormat.NumberGroupSeparator;
			adminInfo.TimeFromatString				= currentCulture.DateTimeFormat.ShortTimePattern;
			adminInfo.TimeSeparator					= currentCulture.DateTimeFormat.TimeSeparator;

			// These separators must be assigned before the CreateNumberFormatInfo calls below,
			// because that method reads DecimalSeparator and ThousandSeparator.
			DecimalSeparator						= adminInfo.DecimalSeparator;
			ThousandSeparator						= adminInfo.ThousandSeparator;
			DateSeparator							= adminInfo.DateSeparator;
			TimeSeparator							= adminInfo.TimeSeparator;
			TimeFormatString						= adminInfo.TimeFromatString;
			DateFormatString						= adminInfo.DateFormatString;
               
			// The digit counts are not set here and must already be filled in on the AdminInfo
			// passed in.
			ValueFormatInfo							= CreateNumberFormatInfo(adminInfo.ValueDigits);
			QuantityFormatInfo						= CreateNumberFormatInfo(adminInfo.QuantityDigits);
			MeasurementFormatInfo					= CreateNumberFormatInfo(adminInfo.MeasurementDigits);
			PriceFormatInfo							= CreateNumberFormatInfo(adminInfo.PriceDigits);
			PercentFormatInfo						= CreateNumberFormatInfo(adminInfo.PercentDigits);
			
			AndroidNumericDigits = "0123456789" + DecimalSeparator + ThousandSeparator;
			SystemCurrency = adminInfo.SystemCurrency;
			SystemCurrencyAlignment = (UoMAlignment)adminInfo.SystemCurrencyPosition;
		}

        /// <summary>
        /// Builds a format that uses the cached culture separators with groups of three digits.
        /// Only the decimal digit count varies between the five kinds.
        /// </summary>
        private static NumberFormatInfo CreateNumberFormatInfo(int decimalDigits)
        {
        	NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalDigits = decimalDigits;
            nfi.NumberDecimalSeparator = DecimalSeparator; 
            nfi.NumberGroupSeparator = ThousandSeparator;
            nfi.NumberGroupSizes = new int[] { 3,3,3,3,3,3,3,3,3 };
        
        	return nfi;
		}

		public static string ToBase64String(Bitmap bitmap)
		{
			MemoryStream ms = new MemoryStream();
			// JPEG at quality 50 is lossy, so ToBitmap of this string does not give back the same
			// pixels.
			bitmap.Compress(Bitmap.CompressFormat.Jpeg, 50, ms);
			byte[] buffer = ms.ToArray();
			
			return Base64.EncodeToString(buffer, Base64Flags.Default);
		}

		/// <summary>
		/// BitmapFactory returns null when the bytes do not decode to an image.
		/// </summary>
		public static Bitmap ToBitmap(string base64string)
		{
			byte[] buffer = Base64.Decode(base64string, Base64Flags.Default);
			return BitmapFactory.DecodeByteArray(buffer, 0, buffer.Length);
		}
        
        /// <summary>
        /// Dispatches on the runtime type. Decimals are always formatted as Types.Value with no
        /// unit, and unknown types fall back to ToString.
        /// </summary>
        public static string ToUIString(object value)
        {
        	if (value == null) return "";
         	
          	if (value is string) return value.ToString();
       		if (value is int) return IntToUIString((int)value);
       		if (value is decimal) return DecimalToUIString((decimal)value);
       		if (value is DateTime) return DateToUIString((DateTime)value);
       		if (value is TimeSpan) return TimeToUIString((TimeSpan)value);
       		if (value is bool) return BooleanToUIString((bool)value);
       		
       		return value.ToString();
		}
        
        public static string ToUIString(object value, Types valueType, UoMAlignment uomAlignment, string uom)
        {
        	return ToUIString(value, valueType, uomAlignment, uom, true);
		}
        
        /// <summary>
        /// Dispatches on the declared Types rather than the runtime type. A Date, Time or Boolean
        /// whose value is of another type throws InvalidCastException, while numeric kinds go
        /// through Convert and accept any convertible value.
        /// </summary>
        public static string ToUIString(object value, Types valueType, UoMAlignment uomAlignment, string uom, bool useDefaultUoMIfNeeded)
        {
        	string result;

            if (value == null) result = "";
            else
            {
                switch (valueType)
                {
                    case Types.String:
                    case Types.FileName:
                    case Types.Folder:
                        result = value.ToString();
                        break;
                    case Types.Date:
                        result = DateToUIString((DateTime)value);
                        break;
                    case Types.Time:
                        result = TimeToUIString((TimeSpan)value);
                        break;
                    case Types.Value:
                    case Types.Measurement:
                    case Types.Quantity:
                    case Types.Percent:
                    case Types.Price:
                        result = DecimalToUIString(Convert.ToDecimal(value), valueType, uomAlignment, uom, useDefaultUoMIfNeeded);
                        break;
                    case Types.Integer:
                        result = IntToUIString(Convert.ToInt32(value), uomAlignment, uom);
                        break;
                    case Types.Boolean:
                        result = BooleanToUIString((bool)value);
                        break;
                    default:
                        throw new Exception("Invalid Value type: " + valueType.ToString());
                }
            }
            return result;
        }

		public static string BooleanToUIString(bool value)
		{
			return BooleanToUIString(value, "Y", "N");
		}
		
		public static string BooleanToUIString(bool value, string yes, string no)
		{
			return value? yes: no;
		}
        
        public static string TimeToUIString(TimeSpan value)
        {
        	// The span is added to today's midnight so the short time pattern can format it. Spans
        	// of 24 hours or more roll into the next day, so 25h shows as 1:00.
        	return (DateTime.Today + value).ToString(TimeFormatString);
		}
		
		public static string DateToUIString(DateTime value)
		{
			return value.ToString(DateFormatString);
		}
        
        public static string DecimalToUIString(decimal value)
        {
        	return DecimalToUIString(value, Types.Value);
		}

		public static string DecimalToUIString(decimal value, Types valueType)
		{
			// Formats without any unit and without the percent or currency defaults.
			return DecimalToUIString(value, valueType, UoMAlignment.None, null, false);
		}
        public static string DecimalToUIString(decimal value, Types valueType, UoMAlignment uomAlignment, string uom, bool useDefaultUoMIfNeeded)
        {
	        switch (valueType)
	        {
        		case Types.Value:return DecimalToUIString(value, ValueFormatInfo, uomAlignment, uom);
                case Types.Measurement: return DecimalToUIString(value, MeasurementFormatInfo, uomAlignment, uom);
                case Types.Quantity: return DecimalToUIString(value, QuantityFormatInfo, uomAlignment, uom);
                case Types.Percent: 
					// With defaults on, Percent always gets a "%" suffix and the uom and alignment
					// passed in are ignored.
					if (useDefaultUoMIfNeeded)
						return DecimalToUIString(value, PercentFormatInfo, UoMAlignment.PostFix, "%");
					else 
							return DecimalToUIString(value, PercentFormatInfo, uomAlignment, uom);
                case Types.Price:
					// With defaults on, Price uses the system currency only where a part is
					// missing. Alignment None becomes SystemCurrencyAlignment, and a null or empty
					// uom becomes SystemCurrency.
					if (useDefaultUoMIfNeeded)
						return DecimalToUIString(value, PriceFormatInfo, uomAlignment == UoMAlignment.None?SystemCurrencyAlignment:uomAlignment, string.IsNullOrEmpty(uom)? SystemCurrency: uom);
					else return DecimalToUIString(value, PriceFormatInfo, uomAlignment, uom);
				default:throw new Exception("Invalid value type: " + valueType.ToString());
			}
		}

		public static string DecimalToUIString(decimal value, NumberFormatInfo nfi, UoMAlignment uomAlignment, string uom)
		{
        	// "N" pads to NumberDecimalDigits, and then trailing zeros and a bare separator are
        	// cut. With 2 digits, "." and ",", the value 1234.50 becomes "1,234.50" and then
        	// "1,234.5", and 1234.00 becomes "1,234". The Contains check keeps the zeros of whole
        	// numbers such as "1,200" when the digit count is 0. Convert.ToChar needs a
        	// one-character separator.
        	string s = value.ToString("N", nfi);
        	
        	//Remove the trailling 0's
			if (s.Contains(DecimalSeparator)) 
			{
				s = s.TrimEnd(new char[]{'0'}).TrimEnd(new char[] {Convert.ToChar(DecimalSeparator)});
			}
			
			// A unit is attached only when it is non-empty and the alignment is not None.
			// Otherwise the plain number is returned.
			if (!string.IsNullOrEmpty(uom) && uomAlignment != UoMAlignment.None)
			{
				switch (uomAlignment)
        		{
        			case  UoMAlignment.Prefix:
        				return uom + s;
        			case UoMAlignment.PrefixWithSpace:
        				return uom + " " + s;
        			case UoMAlignment.PostFix:
        				return s + uom;
        			case UoMAlignment.PostFixWithSpace:
        				return s + " " + uom;
        			default:
        				throw new Exception("Invalid alignment value: " + uomAlignment.ToString());
        		}
			}
			else return s;
		}
		
		
		public static string IntToUIString(int value)
		{
			return IntToUIString(value, UoMAlignment.None, null);
		}
        
        public static string IntToUIString(int value, UoMAlignment uomAlignment, string uom)
        {
        	
			// N0 with the Value format gives group separators and no decimals, so 1234567 becomes
			// "1,234,567".
			string s = value.ToString("N0", ValueFormatInfo);
			if (!string.IsNullOrEmpty(uom) && uomAlignment != UoMAlignment.None)
			{
				switch (uomAlignment)
        		{
        			case  UoMAlignment.Prefix:
        				return uom + s;
        			case UoMAlignment.PrefixWithSpace:
        				return uom + " " + s;
        			case UoMAlignment.PostFix:
        				return s + uom;
        			case UoMAlignment.PostFixWithSpace:
        				return s + " " + uom;
        			default:
        				throw new Exception("Invalid alignment value: " + uomAlignment.ToString());
        		}
			}
			else return s;
		}
        				
        /// <summary>
        /// Reverses DecimalToUIString. Upper-casing makes unit matching case-insensitive. Percent
        /// and unit-less Price get the same default units the formatter adds.
        /// </summary>
        public static bool DecimalParseable(string text, Types valueType, string uom, UoMAlignment uomAlignment, out decimal? value)
        {
        	text = text.Trim().ToUpper();
        	value = null;
        	
        	if (valueType == Types.Percent)
        	{
        		uom = "%";
        		uomAlignment = UoMAlignment.PostFix;
        	}
        	else if (valueType == Types.Price && string.IsNullOrEmpty(uom))
        	{
        			uom = SystemCurrency;
        			uomAlignment = SystemCurrencyAlignment;
        	}
        	
        	//Clear off the UoM if necessary
        	if (uom == null) uom = "";
        	// An empty unit matches EndsWith and StartsWith, but removing zero characters leaves
        	// the text unchanged.
        	if ((uomAlignment == UoMAlignment.PostFix || uomAlignment == UoMAlignment.PostFixWithSpace)
        		&& text.EndsWith(uom.ToUpper()))
        	{
        		text = text.Substring(0, text.Length - uom.Length).Trim();
        	}
        	if ((uomAlignment== UoMAlignment.Prefix || uomAlignment == UoMAlignment.PrefixWithSpace) &&
        	    text.StartsWith(uom.ToUpper()))
        	{
        		text = text.Substring(uom.Length).Trim();
        	}

			// Blank input, or input holding only the unit, counts as valid and leaves value null,
			// meaning no value.
			if (string.IsNullOrEmpty(text)) return true;

			try
			{
				// All formats share the same separators, so ValueFormatInfo parses any kind. The
				// result is then rounded to the kind's digits: Price with 2 digits turns
				// "1,234.567" into 1234.57. An unsupported type throws inside the try, which makes
				// the method return false.
				value = RoundByValueType(decimal.Parse(text, NumberStyles.Number, ValueFormatInfo), valueType);
				return true;
			}
			catch
			{
				return false;
			}
        }
        
        /// <summary>
        /// Math.Round on decimal rounds midpoints to even, so 2.345 with 2 digits gives 2.34 and
        /// 2.5 for Integer gives 2.
        /// </summary>
        private static decimal RoundByValueType(decimal val, Types valueType)
        {
	        switch (valueType)
	        {
     			case Types.Value:
					return Math.Round(val, ValueFormatInfo.NumberDecimalDigits);
				case Types.Measurement:
					return Math.Round(val, MeasurementFormatInfo.NumberDecimalDigits);
				case Types.Quantity:
					return Math.Round(val, QuantityFormatInfo.NumberDecimalDigits);
				case Types.Percent:
					return Math.Round(val, PercentFormatInfo.NumberDecimalDigits);
				case Types.Price:
					return Math.Round(val, PriceFormatInfo.NumberDecimalDigits); 
				case Types.Integer:
					return Math.Round(val);				
				default:
					throw new Exception("Invalid value type: " + valueType.ToString());
			}
        }

		/// <summary>
		/// Strips the unit like DecimalParseable, but takes no percent or currency defaults.
		/// </summary>
		public static bool IntegerParseable(string text, string uom, UoMAlignment uomAlignment, out int? value)
		{
			text = text.Trim().ToUpper();
			if (uom == null) uom = "";
			if ((uomAlignment == UoMAlignment.PostFix || uomAlignment == UoMAlignment.PostFixWithSpace)
				&& text.EndsWith(uom.ToUpper()))
			{
				text = text.Substring(0, text.Length - uom.Length).Trim();
			}
			if ((uomAlignment== UoMAlignment.Prefix || uomAlignment == UoMAlignment.PrefixWithSpace) &&
			    text.StartsWith(uom.ToUpper()))
			{
				text = text.Substring(uom.Length).Trim();
			}        	
			
			value = null;
			// Blank input, or input holding only the unit, is valid with a null value.
			if (string.IsNullOrEmpty(text)) return true;
			
			//Remove the Thousand separators			
			text = text.Replace(ThousandSeparator, "");
			
			try
			{
				// int.Parse uses the current culture's integer style, so a decimal point such as
				// "12.5" fails and returns false.
				value = int.Parse(text);
				return true;
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Accepts shortcuts relative to today. "+n" and "-n" add or subtract days, "*n" and "/n"
		/// add or subtract months, and a bare marker gives today. Any other text is read as one to
		/// three components split on the first character of DateSeparator. An invalid day or month
		/// makes the DateTime constructor throw, which returns false.
		/// </summary>
		public static bool DateParseable(string text, out DateTime? value)
		{
			text = text.Trim();
			value = null;
			
			if (string.IsNullOrEmpty(text)) return true;
			try
			{
				//Check for relative dates:
				if (text.StartsWith("+"))
				{
					value = ParseRelativeDate(text, false, 1);
					return value != null;
				}
				
				if (text.StartsWith("-"))
				{
					value = ParseRelativeDate(text, false, -1);
					return value != null;
				}
				
				if (text.StartsWith("*"))
				{
					value = ParseRelativeDate(text, true, 1);
					return value != null;
				}
	
				if (text.StartsWith("/"))
				{
					value = ParseRelativeDate(text, true, -1);
					return value != null;
				}


				//Parse with Fill missing components
				string[] dateComponents = text.Split(new char[] {DateSeparator[0]});

				List<int> vals = new List<int>();
				foreach(string s in dateComponents)
				{
					// Components after the third are ignored. A blank or non-numeric component is
					// stored as 0, which later makes DateTime throw, unless it is the only
					// component.
					if (vals.Count < 3)
					{
						string val = s.Trim();
						
						val = ResolveMonthNames(val);
						
						bool valueParsable = true;
						try{int.Parse(val);} catch { valueParsable = false;}
						
						if (val == "" || !valueParsable) vals.Add(0);
						else vals.Add(int.Parse(val));
					}
				}

				//If only day part given
				if (vals.Count == 1)
				{
					// A single component is a day of the current month, so "15" gives the 15th. A
					// 0 or blank value gives today.
					if (vals[0] == 0) value = DateTime.Today;
					else value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, vals[0]);
					return true;
				}

				//If day, month given
				int mm, dd;
				if (vals.Count == 2)
				{
					mm = vals[0];
					dd = vals[1];
					// Two components default to month then day. If M comes after D in the pattern,
					// as in "dd/MM/yyyy", they swap, so "15/3" gives 15 March of this year.
					if (DateFormatString.ToUpper().IndexOf("M") > DateFormatString.ToUpper().IndexOf("D"))
					{
						mm = vals[1];
						dd = vals[0];
					}
					
					value = new DateTime(DateTime.Today.Year, mm, dd);
					return true;
				}
				
				//If all given 
				string formatStr = DateFormatString.ToUpper();
				// The SortedList orders D, M and Y by where they first appear in the pattern, so
				// each letter's index in Values is its component's position. For "MM/dd/yyyy" the
				// order is M, D, Y, and "3/15/24" reads as month 3, day 15, year 24.
				SortedList<int, string> dateComponentOrder = new SortedList<int,string>();
				
				//Add the dd, mm, yy orders
				dateComponentOrder.Add(formatStr.IndexOf("D"), "D");
				dateComponentOrder.Add(formatStr.IndexOf("M"), "M");
				dateComponentOrder.Add(formatStr.IndexOf("Y"), "Y");
				
				//Now get the actual provided values
				int year = vals[dateComponentOrder.Values.IndexOf("Y")];
				int month = vals[dateComponentOrder.Values.IndexOf("M")];
				int day = vals[dateComponentOrder.Values.IndexOf("D")];
				
				// Years below 100 get the current century added. With the current year Y, 24
				// becomes 24 + 100 × (Y / 100) in integer division.
				if (year < 100) year = year + (DateTime.Today.Year / 100) * 100;
				value = new DateTime(year, month, day);
				
               return true;
               
			}
			catch
			{
				return false;
			}
		}
		
		/// <summary>
		/// Matches English three-letter month prefixes, ignoring case, so "March" and "mar" both
		/// give "3". Any other text is returned unchanged for int.Parse to try.
		/// </summary>
		private static string ResolveMonthNames(string text)
		{
			if (text.StartsWith("Jan", StringComparison.InvariantCultureIgnoreCase)) return "1";
			if (text.StartsWith("Feb", StringComparison.InvariantCultureIgnoreCase)) return "2";
			if (text.StartsWith("Mar", StringComparison.InvariantCultureIgnoreCase)) return "3";
			if (text.StartsWith("Apr", StringComparison.InvariantCultureIgnoreCase)) return "4";
			if (text.StartsWith("May", StringComparison.InvariantCultureIgnoreCase)) return "5";
			if (text.StartsWith("Jun", StringComparison.InvariantCultureIgnoreCase)) return "6";
			if (text.StartsWith("Jul", StringComparison.InvariantCultureIgnoreCase)) return "7";
			if (text.StartsWith("Aug", StringComparison.InvariantCultureIgnoreCase)) return "8";
			if (text.StartsWith("Sep", StringComparison.InvariantCultureIgnoreCase)) return "9";
			if (text.StartsWith("Oct", StringComparison.InvariantCultureIgnoreCase)) return "10";
			if (text.StartsWith("Nov", StringComparison.InvariantCultureIgnoreCase)) return "11";
			if (text.StartsWith("Dec", StringComparison.InvariantCultureIgnoreCase)) return "12";
			
			return text;
		}

		/// <summary>
		/// Drops the marker character, and d gives the direction. "+3" is today plus 3 days and
		/// "/2" is today minus 2 months. A count that is not a number gives null, so the caller
		/// returns false.
		/// </summary>
		private static DateTime? ParseRelativeDate(string text, bool isMonth, int d)
		{
			text = text.Substring(1).Trim();
			if (text == "") return DateTime.Today;
			try
			{
				if (isMonth) return DateTime.Today.AddMonths(d * int.Parse(text));
				else return DateTime.Today.AddDays(d * int.Parse(text));
			}
			catch { return null; }
		}
		
		/// <summary>
		/// First tries the whole text as an HHMM integer: "930" gives 9:30, "1745" gives 17:45 and
		/// "7" gives 0:07. Otherwise it reads an optional AM/PM suffix and hours[:minutes] split on
		/// the first character of TimeSeparator.
		/// </summary>
		public static bool TimeParseable(string text, out TimeSpan? value)
		{
			
			text = text.Trim().ToUpper();
			value = null;
			
			if (string.IsNullOrEmpty(text)) return true;
			try
			{
				int d;
				int h=0, m=0;

				try 
				{ 
					d = int.Parse(text);
					h = d/100;
					m = d % 100;
				} 
				catch 
				{
					bool hasDesignator = false;
					bool isPM = false;
				
					// The designators come from CurrentCulture, while Initialize read
					// CurrentUICulture.
					string amDesignator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator.ToUpper();
					string pmDesignator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator.ToUpper();
				
				
					// The suffix is checked only when the culture defines both designators. Both
					// designator strings are then removed from the text.
					if (!(string.IsNullOrEmpty(amDesignator) || string.IsNullOrEmpty(pmDesignator)) &&
					    (text.EndsWith(amDesignator) || text.EndsWith(pmDesignator)))
					{
						hasDesignator  = true;
						if (text.EndsWith(pmDesignator)) isPM = true;
						text = text.Replace(amDesignator, "").Replace(pmDesignator, "").Trim();
					}

					string[] comps = text.Split(new char[] {TimeSeparator[0]});
					h = int.Parse(comps[0]);
					
					
					if (hasDesignator)
					{
						// On a 12-hour clock, 12 AM becomes 0, 12 PM stays 12 and 1 PM becomes 13.
						if (h<1 || h > 12) return false;
						if (h == 12) h = 0;	//Special case 12
						if (isPM) h += 12;
						
					}
					// Minutes are optional and default to 0. Any third component is not read.
					m = comps.Length > 1 ? int.Parse(comps[1]) : 0;					
				}
				
				// These checks cover both branches, so "2460" fails on hour 24 and "1275" fails on
				// minute 75.
				if (h < 0 || h > 23) return false;
				if (m < 0 || m > 59) return false;

               value = new TimeSpan(h, m, 0);               
               return true;
			}
			catch
			{
				return false;
			}
		}
		

		
		/// <summary>
		/// Gives culture-independent text that the *FromInvariantString methods parse back. Dates
		/// keep only yyyy-MM-dd, so the time of day is dropped. Spans are written as unpadded
		/// H:M:S, with days dropped. Null gives null, and unsupported types throw.
		/// </summary>
		public static string ToInvariantString(object value)
		{
			if (value == null) return null;
			
			if (value is string) return value.ToString();
			if (value is bool) return ((bool)value).ToString(CultureInfo.InvariantCulture);
			if (value is int) return ((int)value).ToString(CultureInfo.InvariantCulture);
			if (value is decimal) return ((decimal)value).ToString(CultureInfo.InvariantCulture);
			if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
			if (value is TimeSpan) return ((TimeSpan)value).Hours.ToString(CultureInfo.InvariantCulture) + ":" + 
				((TimeSpan)value).Minutes.ToString(CultureInfo.InvariantCulture) + ":" + ((TimeSpan)value).Seconds.ToString(CultureInfo.InvariantCulture);
			
			throw new Exception("Invalid data type to convert: " + value.GetType().ToString());
		}
		
		public static bool? BoolFromInvariantString(string value)
		{
			if (string.IsNullOrEmpty(value)) return null;
			// bool.Parse takes "true" or "false" in any case and throws on anything else.
			return bool.Parse(value);
		}

		public static int? IntFromInvariantString(string value)
		{
			if (string.IsNullOrEmpty(value)) return null;
			return int.Parse(value, CultureInfo.InvariantCulture);
		}
		
		public static decimal? DecimalFromInvariantString(string value)
		{
			if (string.IsNullOrEmpty(value)) return null;
			return decimal.Parse(value, CultureInfo.InvariantCulture);
		}

		public static DateTime? DateTimeFromInvariantString(string value)
		{
			if (string.IsNullOrEmpty(value)) return null;
			
			// Expects year-month-day separated by '-'. Fewer than three parts throw
			// IndexOutOfRangeException.
			string[] components = value.Split(new char[] {'-'});
			return new DateTime(IntFromInvariantString(components[0]).Value, IntFromInvariantString(components[1]).Value, IntFromInvariantString(components[2]).Value);
		}
		
		public static TimeSpan? TimeSpanFromInvariantString(string value)
		{
			if (string.IsNullOrEmpty(value)) return null;

			// Expects at least three ':' parts for hours, minutes and seconds.
			string[] components = value.Split(new char[] {':'});
			return new TimeSpan(IntFromInvariantString(components[0]).Value, IntFromInvariantString(components[1]).Value, IntFromInvariantString(components[2]).Value);
		}

        /// <summary>
        /// Rounds to the nearest whole number; midpoint values are rounded away from zero
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static float Round(float value)
        {
            // Going through decimal gives exact away-from-zero rounding, so 2.5 gives 3 and -2.5
            // gives -3. NaN, infinity or values outside decimal's range throw OverflowException on
            // the cast.
            float result = (float)Math.Round((Decimal)value, MidpointRounding.AwayFromZero);
            
            return result;
        }
        
        public static string AddDetailsToText(string text, string details)
        {
        	// Makes "text (details)". RemoveDetailsFromText undoes this by cutting at the first "
        	// (", so text that already contains " (" is cut early.
        	return string.Format("{0} ({1})", text, details);
		}
        
        public static string RemoveDetailsFromText(string textWithDetails)
        {
        	return textWithDetails.Contains(" (")? textWithDetails.Substring(0, textWithDetails.IndexOf(" (")): textWithDetails;
		}
        
		/// <summary>
       /// Copy the properties from src object to corresponding properties in the dest object
       /// </summary>
       /// <remarks>
       /// This is not a deep copy, should use deep copy of the properties are themselves objects
       /// </remarks>
       /// <param name="src"></param>
       /// <param name="dest"></param>
       public static void ShallowCopyProperties(object src, object dest)
       {
           if (src == null)
           {
               dest = null;
           }
           else
           {
               if (dest == null)
               {
                   throw new ArgumentException("Destination type cannot be null");
               }

               //Get the types
               Type srcType = src.GetType();
               Type destType = dest.GetType();

               //Get the properties of the src (we're taking only the public instance properties
               PropertyInfo[] srcProperties = srcType.GetProperties(BindingFlags.Instance | BindingFlags.Public);

               //Loop through all properties
               foreach (PropertyInfo p in srcProperties)
               {
                   //Check if property exists in destination
                   PropertyInfo destProperty = destType.GetProperty(p.Name);
                   // Properties are matched by name only. Read-only destination properties are
                   // skipped, and a value whose type does not fit the destination makes SetValue
                   // throw.
                   if (destProperty != null && destProperty.CanWrite)
                   {
                       //If exists, just copy the value
                       destProperty.SetValue(dest, p.GetValue(src, null), null);
                   }
               }
           }
       }

		/// <summary>
       /// Gets a string of properties and values for the specified object
       /// </summary>
       /// <returns></returns>
       public static string GetPropertyListOfObject(object o, string indent)
       {
           // Writes one line per readable public property, each starting with indent and ending in
           // CRLF. Values go through ToUIString(object), so formatting follows the cached culture
           // settings.
           if (o == null) return indent + "object is null";
           
		   string s = "";

           foreach (PropertyInfo pi in o.GetType().GetProperties())
           {
               if (pi.CanRead)
               {
					s += indent + string.Format("{0} = {1}",pi.Name, Utility.ToUIString(pi.GetValue(o,null))) + "\r\n";
               }
           }
           return s;
       }        
    }
}
