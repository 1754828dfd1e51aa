/*
 * Numeric IConvertible values go through Convert with the invariant culture. Anything else is
 * parsed from its text, also with the invariant culture. ToInt32 reuses ToDecimal, so its parsing
 * and empty-value rules are the same.
 */
using System;
using System.Globalization;

namespace IxsaZo.Portal.Facilities
{
    /// <summary>
    /// Conversions that never throw: null, DBNull or text that does not parse give 0,
    /// DateTime.MinValue or "".
    /// </summary>
    public static class SafeConvert
    {
        private static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value;
        }

        public static int ToInt32(object value)
        {
            decimal result = ToDecimal(value);
            // A fractional result is truncated by the cast, so 3.7 gives 3. A value outside the
            // int range, such as 3000000000, gives 0 rather than overflowing.
            return result >= int.MinValue && result <= int.MaxValue ? (int)result : 0;
        }

        public static decimal ToDecimal(object value)
        {
            decimal result;
            if (IsEmpty(value))
                return 0;
            if (value is IConvertible && !(value is string) && !(value is DateTime))
            {
                // A double that is NaN or too large for decimal, such as 1e30, throws
                // OverflowException here, and the catch turns it into 0.
                try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
                catch (OverflowException) { return 0; }
            }
            // NumberStyles.Any accepts thousands separators, signs and parentheses, so "1,234.5"
            // gives 1234.5 and "(5)" gives -5.
            return decimal.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static double ToDouble(object value)
        {
            double result;
            if (IsEmpty(value))
                return 0;
            if (value is IConvertible && !(value is string) && !(value is DateTime))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return double.TryParse(value.ToString().Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        public static DateTime ToDateTime(object value)
        {
            DateTime result;
            if (IsEmpty(value))
                return DateTime.MinValue;
            if (value is DateTime)
                return (DateTime)value;
            // Text in yyyy-MM-dd form parses. Text that does not parse gives DateTime.MinValue,
            // the same value as an empty input.
            return DateTime.TryParse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : DateTime.MinValue;
        }

        public static string ToString(object value)
        {
            // With the invariant culture, decimals always use '.', whatever the server's culture.
            return IsEmpty(value) ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
