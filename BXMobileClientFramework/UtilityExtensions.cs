// Extension forms of the Utility formatting methods, as the screens call them on values.
using System;

namespace BXMobileClientFramework
{
    /// <summary>
    /// Lets screens format a value as value.ToUIString() instead of Utility.ToUIString(value); each
    /// method passes its arguments unchanged to the Utility method of the same name and adds no
    /// logic of its own. The one exception is the four-argument DecimalToUIString.
    /// </summary>
    public static class UtilityExtensions
    {
        public static string ToUIString(this int value) { return Utility.ToUIString(value); }
        public static string ToUIString(this decimal value) { return Utility.ToUIString(value); }
        public static string ToUIString(this DateTime value) { return Utility.ToUIString(value); }
        public static string ToUIString(this TimeSpan value) { return Utility.ToUIString(value); }
        public static string ToUIString(this decimal value, Types valueType, UoMAlignment uomAlignment, string uom) { return Utility.ToUIString(value, valueType, uomAlignment, uom); }
        public static string AddDetailsToText(this string text, string details) { return Utility.AddDetailsToText(text, details); }
        public static string DecimalToUIString(this decimal value, Types valueType) { return Utility.DecimalToUIString(value, valueType); }
        /// <summary>
        /// Passes a fixed false as Utility.DecimalToUIString's fifth argument, so callers of this
        /// form cannot set it.
        /// </summary>
        public static string DecimalToUIString(this decimal value, Types valueType, UoMAlignment uomAlignment, string uom) { return Utility.DecimalToUIString(value, valueType, uomAlignment, uom, false); }
        public static string IntToUIString(this int value, UoMAlignment uomAlignment, string uom) { return Utility.IntToUIString(value, uomAlignment, uom); }
    }
}
