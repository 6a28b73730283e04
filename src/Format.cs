/*
 * Shared format strings for display. Entries containing "{0" are composite formats for
 * string.Format, and the rest are format specifiers for ToString. SatoshiPrecision is a count of
 * digits, not a pattern.
 */
namespace Core.Framework.Extension
{
    public static class Format
    {
        public const string FileNameDate = "yyyy-MM-dd_HH-mm";
        public const string Money = "{0:n}";
        public const int SatoshiPrecision = 8;
        public const string MoneyWithCents = "{0:n2}";
        /// <summary>
        /// Cents appear only when they are non-zero: 12.5 gives "12.5", and 12 gives "12".
        /// </summary>
        public const string MoneyWithOptionalCents = "{0:0.##}";
        public const string MoneyWithoutCents = "{0:n0}";
        public const string Volume = "{0:n}";
        public const string Quantity = "{0:0.00}";
        public const string Integer = "{0:n0}";
        public const string UsdVolume = "$ {0:n}";
        public const string UsdInteger = "$ {0:n0}";
        /// <summary>
        /// Uses a non-breaking space so that the dollar sign and the amount stay together on one
        /// line.
        /// </summary>
        public const string UsdString = "$\u00A0{0}";
        public const string Pips = "{0:n1}";
        public const string MarginLevel = "{0:n}%";
        /// <summary>
        /// The colons are escaped because custom TimeSpan formats reject an unescaped colon with a
        /// FormatException.
        /// </summary>
        public const string TimeWithMinutesAndPlaceholder = "{0:hh\\:mm}";
        public const string TimeWithSecondsAndPlaceholder = "{0:hh\\:mm\\:ss}";
        public const string DateWithPlaceholder = "{0:dd/MM/yyyy}";
        public const string ShortDateWithPlaceholder = "{0:dd/MM/yy}";
        public const string DateTimeWithMilliseconds = "dd/MM/yyyy HH:mm:ss.fff";
        public const string DateTimeWithSeconds = "dd/MM/yyyy HH:mm:ss";
        public const string DateTimeWithSecondsAndPlaceholder = "{0:dd/MM/yyyy HH:mm:ss}";
        public const string DateTimeWithMinutes = "dd/MM/yyyy HH:mm";
        public const string DayMonthHourMinute = "dd MMM HH:mm";
        public const string TrimmedDayMonthHourMinute = "d MMM HH:mm";
        public const string EntryDateTime = "{0:HH:mm dd.MM.yyyy}";
        public const string LongDate = "MMM dd yyyy";
        public const string DayAndMonth = "dd MMMM";
        public const string DateTimeWithMiddaySign = "MMM dd hh:mm tt";
        /// <summary>
        /// The % specifier multiplies by 100: 0.1234 gives "12.34%".
        /// </summary>
        public const string Percentage = "{0:0.00%}";
        public const string Leverage = "1:{0}";
        /// <summary>
        /// The sections are positive;negative;zero, so the values 1.2 and 0.5 give "+1.2 (+0.50%)",
        /// and zero shows without a sign. The second value is not scaled.
        /// </summary>
        public const string DailyChange = "{0:+0.0;-0.0;0.0} ({1:+0.00;-0.00;0.00}%)";
        /// <summary>
        /// Appends a literal % without scaling: 5 gives "+5.00%", unlike Percentage.
        /// </summary>
        public const string Roi = "{0:+0.00;-0.00;0.00}%";
        public const string TimeHoursMinutesSeconds = "hh\\:mm\\:ss";
        public const string TimeHoursMinutes12HourFormat = "hh\\:mm";
        public const string TimeHoursMinutes24HourFormat = "HH\\:mm";
        public const string ListItem = "� {0}";
        public const string PriceDistance = "#,##0.###";
        public const string WatchlistPriceDistance = "0.0##";
        public const string AngleAndDegree = "{0:N0}°";
    }
}
