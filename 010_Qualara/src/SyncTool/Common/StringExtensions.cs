/*
 * String helpers that read dates and decimals out of loosely formatted text, giving null instead
 * of throwing when nothing usable is found. Dates are tried as fixed digit patterns first,
 * day-first and then year-first, before culture parsing with Danish and then US rules. Decimals
 * guess the decimal separator from the separators present unless one is passed, and
 * ParseWithPreferredDecimalSeparator does the cleanup for every separator choice.
 */
using System;
using System.CodeDom;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common
{
    public static class StringExtensions
    {
        /// <summary>
        /// These two cultures are the fallbacks in GetDateTimeOrNull.
        /// </summary>
        public static CultureInfo UsCultureInfo = new CultureInfo("en-US");
        public static CultureInfo DaCultureInfo = new CultureInfo("da-DK");
        public static Regex RegExUsNumberMatcher = new Regex(@"^(:?[\d,]+\.)*\d+$");
        public static Regex RegExDaNumberMatcher = new Regex(@"^(:?[\d.]+,)*\d+$");

        public static DateTime? GetDateTimeOrNull(this string dateAsString)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(dateAsString))
                {
                    return null;
                }

                // ddmmyy or ddmmyyyy
                var danDateTest = Regex.Match(dateAsString, "(?<![0-9])([0-9]{2})([0-9]{2})([0-9]{4}|[0-9]{2})(?![0-9])");
                if (danDateTest.Success)
                {
                    int.TryParse(danDateTest.Groups[1].Value, out var day);
                    int.TryParse(danDateTest.Groups[2].Value, out var month);
                    int.TryParse(danDateTest.Groups[3].Value, out var year);

                    // Convert two digit year to four digits
                    if (year < 100)
                    {
                        // For example '99' becomes 2099, never 1999.
                        year = 2000 + year;
                    }

                    if (IsValid(year, month, day))
                    {
                        return new DateTime(year, month, day);
                    }
                }

                // yyymmdd or yyyy-mm-dd
                var fullDateTest = Regex.Match(dateAsString, "([0-9]{4})-?([0-9]{2})-?([0-9]{2})");
                if (fullDateTest.Success)
                {
                    int.TryParse(fullDateTest.Groups[1].Value, out var year);
                    int.TryParse(fullDateTest.Groups[2].Value, out var month);
                    int.TryParse(fullDateTest.Groups[3].Value, out var day);

                    if (IsValid(year, month, day))
                    {
                        return new DateTime(year, month, day);
                    }
                }

                // Any single non-digit separates the parts, as in dd.MM.yyyy or dd/MM/yy.
                var danCompDateTest = Regex.Match(dateAsString, "([0-9]{2})[^0-9]([0-9]{2})[^0-9]([0-9]{2,4})");
                if (danCompDateTest.Success)
                {
                    // Leading zeros are trimmed first; '00' becomes empty, fails to parse and
                    // leaves 0, so a year of 00 turns into 2000 while a day or month of 00 fails
                    // IsValid.
                    int.TryParse(danCompDateTest.Groups[1].Value.TrimStart('0').Trim(), out var day);
                    int.TryParse(danCompDateTest.Groups[2].Value.TrimStart('0').Trim(), out var month);
                    int.TryParse(danCompDateTest.Groups[3].Value.TrimStart('0').Trim(), out var year);


                    // Convert two digit year to four digits
                    if(year >= 0 && year < 100)
                    {
                        year = 2000 + year;
                    }

                    if (IsValid(year, month, day))
                    {
                        return new DateTime(year, month, day);
                    }
                }

                //try fallback with parsing in various ways
                return DateTime.TryParse(dateAsString, DaCultureInfo, DateTimeStyles.None, out var asDaDate) ? asDaDate :
                    DateTime.TryParse(dateAsString, UsCultureInfo, DateTimeStyles.None, out var asUsDate) ? asUsDate : (DateTime?)null;
            }
            catch (Exception)
            {
                // Any exception, such as the DateTime constructor rejecting a day beyond the
                // month's length that IsValid let through, gives null.
                return null;
            }
        }

        public static DateTimeOffset? GetDateTimeOffsetOrNull(this string dateAsString)
        {
            try
            {
                var parsed = GetDateTimeOrNull(dateAsString);
                // The DateTimeOffset constructor takes the offset from the value's Kind, and an
                // Unspecified result is treated as local time.
                return parsed.HasValue ? new DateTimeOffset(parsed.Value) : (DateTimeOffset?)null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static bool IsValid(int year, int month, int day)
        {
            // Checks ranges only: years 1901 to 9999, months 1 to 12, days 1 to 31, without
            // checking each month's length.
            return year > 1900 && year < 10000 && month <= 12 && day <= 31 && month >= 1 && day >= 1;
        }

        public static string NullIfEmpty(this string value)
        {
            return string.IsNullOrEmpty(value) ? null : value;
        }

        public static string TrimDecimalCandidate(this string decimalAsString)
        {
            // Blank input, null included, is returned as it is, so Replace is never called on
            // null.
            return string.IsNullOrWhiteSpace(decimalAsString) ? decimalAsString : decimalAsString.ReplaceShyWithHyphen().Trim();
        }

        public static string ReplaceShyWithHyphen(this string inputString)
        {
            // Continuation dash printed in PDFs is parsed as "­" = 0xAD
            return inputString.Replace((char)0xAD, '-');
        }

        public static string[] SplitStrings(this string regExsString)
        {
            // Splits on both \r and \n and drops empty entries, so Windows line endings leave no
            // blank lines.
            return regExsString.Split("\n\r".ToCharArray(), StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();
        }

        public static decimal? GetDecimalOrNull(this string decimalAsString, string decimalSeparator = "", bool trimForSpaces = false)
        {
            if (string.IsNullOrWhiteSpace(decimalAsString))
            {
                return null;
            }

            try
            {
                // The soft hyphen is mapped to '-' before trimming, so a continuation dash from a
                // PDF can act as a sign.
                var converted = decimalAsString.ReplaceShyWithHyphen().Trim();
                if (trimForSpaces)
                {
                    // Also removes inner spaces, so '1 234,50' becomes '1234,50'.
                    converted = converted.Replace(" ", "").Trim();
                }

                if (string.IsNullOrEmpty(converted))
                {
                    return null;
                }

                if (!string.IsNullOrWhiteSpace(decimalSeparator))
                {
                    return ParseWithPreferredDecimalSeparator(converted, decimalSeparator);
                }

                var containsPoint = converted.Contains('.');
                var containsComma = converted.Contains(',');

                if (!containsPoint && !containsComma)
                {
                    // Only a leading sign is allowed here, so '-12' parses but '12-' does not.
                    return decimal.TryParse(converted, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var invariantDecimal) ? invariantDecimal : (decimal?)null;
                }

                // If both separators are present, treat the rightmost separator as decimal separator.
                if (containsPoint && containsComma)
                {
                    var lastPointIndex = converted.LastIndexOf('.');
                    var lastCommaIndex = converted.LastIndexOf(',');
                    // '1.234,56' picks ',' and gives 1234.56; '1,234.56' picks '.' with the same
                    // result.
                    var preferredSeparator = lastPointIndex > lastCommaIndex ? "." : ",";
                    return ParseWithPreferredDecimalSeparator(converted, preferredSeparator);
                }

                // When only one kind of separator is present it is always read as the decimal
                // separator, so '1.234' gives 1.234, not 1234.
                return containsPoint
                    ? ParseWithPreferredDecimalSeparator(converted, ".")
                    : ParseWithPreferredDecimalSeparator(converted, ",");
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The form the invoice extractor calls; a value that does not parse gives null, as above.
        /// </summary>
        public static decimal? GetDecimalOrNull(this string decimalAsString, string decimalSeparator, bool? allowFormatExceptions)
            => GetDecimalOrNull(decimalAsString, decimalSeparator);

        private static decimal? ParseWithPreferredDecimalSeparator(string value, string decimalSeparator)
        {
            // Only '.' and ',' are supported; any other separator gives null.
            if (decimalSeparator != "." && decimalSeparator != ",")
            {
                return null;
            }

            var otherSeparator = decimalSeparator == "." ? "," : ".";

            // A real negative number carries at most one '-'.
            var candidate = value.Trim();
            if (candidate.Count(character => character == '-') > 1)
            {
                return null;
            }

            // Only a sign at the outer edge makes a real negative number; one in the middle
            // comes from a jittered value and is rejected.
            var isNegative = false;
            // '12,50-' becomes -12.50, while '12-50' is rejected below.
            if (candidate.EndsWith("-"))
            {
                isNegative = true;
                candidate = candidate.Substring(0, candidate.Length - 1);
            }
            else if (candidate.StartsWith("-"))
            {
                isNegative = true;
                candidate = candidate.Substring(1);
            }
            else if (candidate.Contains("-"))
            {
                return null;
            }

            // The other separator is treated as grouping and removed, so '1.234.567,8' with ','
            // becomes '1234567,8'.
            candidate = candidate.Replace(otherSeparator, "");

            // Keep only the last preferred separator -> decimal point. Any earlier one is
            // treated as a grouping character and dropped.
            var separatorIndex = candidate.LastIndexOf(decimalSeparator, StringComparison.Ordinal);
            if (separatorIndex >= 0)
            {
                var chars = new System.Text.StringBuilder(candidate.Length);
                for (var index = 0; index < candidate.Length; index++)
                {
                    var character = candidate[index];
                    var isPreferred = decimalSeparator == "." ? character == '.' : character == ',';
                    // With '.', '1.234.5' keeps only the last point and becomes '1234.5'.
                    if (isPreferred && index != separatorIndex)
                    {
                        continue;
                    }
                    chars.Append(character);
                }
                candidate = chars.ToString();
            }

            if (decimalSeparator == ",")
            {
                // decimal only accepts '.' as its invariant decimal separator.
                candidate = candidate.Replace(",", ".");
            }
            if (isNegative)
            {
                candidate = "-" + candidate;
            }
            // AllowLeadingSign also accepts a '+' left at the front.
            return decimal.TryParse(candidate, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var value1)
                ? value1
                : (decimal?)null;
        }

        public static string MakeValidFileName(this string name)
        {
            return Qualara.Core.Util.FileNames.ReplaceInvalidChars(name);
        }
    }
}
