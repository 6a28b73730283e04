/*
 * Decimal helpers that cut digits toward zero instead of rounding, take absolute values, and
 * shorten amounts to a scaled figure with a suffix. TruncateWithPrecisionEndsZeros builds on
 * TruncateWithPrecision, and the suffix formatter indexes the shared prefix table by powers of a
 * thousand.
 */
using System;

namespace Core.Framework.Extension.Extensions
{
    public static class DecimalExtensions
	{
		/// <summary>
		/// Index n is the suffix for a divisor of 1000 to the power n; index 0 means no scaling.
		/// </summary>
		private static readonly string[] _powerPrefixes = { string.Empty, "k", "m", "b", "t" };

		public static decimal TruncateWithPrecision(this decimal value, int precision)
		{
			var truncatedValue = Math.Truncate(value);

			if (precision == 0)
				return truncatedValue;

			var power = (decimal) Math.Pow(10, precision);

			// Only the fractional part is scaled, so the integer part is never multiplied: 12.3456
			// with precision 2 gives 12 + Truncate(34.56) / 100 = 12.34.
			if (precision > 0)
			{
				var leftover = value - truncatedValue;
				return truncatedValue + Math.Truncate(leftover * power) / power;
			}

			// Negative precision truncates left of the point: precision -1 gives power 0.1, so 123
			// becomes Truncate(12.3) / 0.1 = 120.
			return Math.Truncate(truncatedValue * power) / power;
		}

		public static decimal TruncateWithPrecisionEndsZeros(this decimal value, int precision)
		{
			var truncatedValue = value.TruncateWithPrecision(precision);

			if (precision < 0)
				return truncatedValue;

			// Formatting and parsing back leaves trailing zeros in the decimal's scale, so 12.3
			// with precision 2 returns 12.30.
			return decimal.Parse(truncatedValue.ToString("N" + precision));
		} 

		public static decimal? ToAbsDecimal(this decimal? value)
		{
			if (value == null)
				return null;

			return Math.Abs(value.Value);
		}

		public static decimal ToAbsDecimal(this decimal value)
		{
			return Math.Abs(value);
		}

		public static string ToAmountWithPowerPrefixString(this decimal value, int decimalCount)
		{
			if (decimalCount < 0)
				throw new ArgumentException("decimalCount argument must be greater the zero or equals");

			var stringFormat = "0.".PadRight("0.".Length + decimalCount, '0');
			
			var roundedAbsValue = (long) Math.Abs(Math.Round(value));

			// Values that round to zero keep their sign and get no suffix.
			if (roundedAbsValue == 0)
				return Math.Round(value, decimalCount).ToString(stringFormat);

			// Digit count minus one, divided by three, picks the group: 1234567 has 7 digits, so
			// the power is 2 and the divisor is 1e6.
			var multiplierPower = (int)Math.Floor(Math.Log10(roundedAbsValue) + 1) - 1;
			multiplierPower = multiplierPower / 3;

			var multiplier = multiplierPower > 0 ? (decimal)Math.Pow(10, multiplierPower * 3) : 1m;

			var roundValue = (decimal)roundedAbsValue / multiplier;

			// A scaled figure of 500 or more moves up a group: 600000 becomes 0.6m instead of
			// 600.0k.
			if (roundValue >= 500)
			{
				multiplierPower += 1;
				multiplier = multiplierPower > 0 ? (decimal)Math.Pow(10, multiplierPower * 3) : 1m;
			}

			return (Math.Round(value / multiplier, decimalCount)).ToString(stringFormat)
				+ _powerPrefixes[multiplierPower];
		}
	}
}
