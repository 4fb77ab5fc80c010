using System;
using System.Globalization;

namespace Qualara.Core.Extensions
{
    public static class DateTimeOffsetExtentions
    {
        public static DateTimeOffset GetEndOfDay(this DateTimeOffset dateWithOffset)
        {
            // Keeps the original offset and works on its local clock date, so any time of day
            // becomes 23:59:59 of that day. Fractions within the last second are excluded.
            var localDate = dateWithOffset.DateTime.Date.AddDays(1).AddSeconds(-1);

            return new DateTimeOffset(localDate, dateWithOffset.Offset);
        }

        public static string ToUtcSqlString(this DateTimeOffset value)
        {
            // The "u" format converts the value to UTC and renders it as yyyy-MM-dd HH:mm:ssZ.
            return value.ToString("u", CultureInfo.InvariantCulture) ?? "";
        }
    }
}
