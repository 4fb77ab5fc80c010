/*
 * Replaces tokens in parameter strings with values taken from a reference time. Conditional tokens
 * become the text true or false, then <Weekday> becomes the day name and <Today> a formatted date.
 * The reference time is the per-thread override when set, else the local clock; the two-argument
 * Resolve takes it directly, which makes results repeatable.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// Expands date and weekday tokens inside task/step parameter values at run time.
    /// </summary>
    internal static class RuntimeParameterTokens
    {
        private static readonly Regex WeekdayToken = new Regex("<Weekday>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Per-run clock override. When set it becomes the reference time for all tokens
        /// resolved on the current thread.
        /// </summary>
        [ThreadStatic]
        private static DateTime? _runReferenceTime;

        /// <summary>
        /// Being thread-static, a value set on one thread is not seen by others; a new thread
        /// starts with null and so uses DateTime.Now.
        /// </summary>
        public static DateTime? RunReferenceTime { get => _runReferenceTime; set => _runReferenceTime = value; }

        public static string Resolve(string input)
        {
            return Resolve(input, _runReferenceTime ?? DateTime.Now);
        }

        public static string Resolve(string input, DateTime now)
        {
            // A string with no '<' cannot hold a token and comes back unchanged, null and empty
            // included.
            if (string.IsNullOrEmpty(input) || input.IndexOf('<') < 0)
            {
                return input;
            }

            // Conditionals are evaluated before the plain <Today>/<Weekday> fills.
            input = IsWeekdayToken.Replace(input,
                m => Bool(MatchesAny(m.Groups[1].Value, now.DayOfWeek.ToString())));
            input = IsNotWeekdayToken.Replace(input,
                m => Bool(!MatchesAny(m.Groups[1].Value, now.DayOfWeek.ToString())));
            input = IsDayOfMonthToken.Replace(input,
                m => Bool(MatchesAny(m.Groups[1].Value, now.Day.ToString(CultureInfo.InvariantCulture))));
            input = IsNotDayOfMonthToken.Replace(input,
                m => Bool(!MatchesAny(m.Groups[1].Value, now.Day.ToString(CultureInfo.InvariantCulture))));

            // DayOfWeek.ToString gives the English enum name such as Friday whatever the culture,
            // the same text the IsWeekday lists are compared with.
            input = WeekdayToken.Replace(input, now.DayOfWeek.ToString());
            // A bare <Today> uses yyyy-MM-dd; <Today:ddMMyy> formats with the text after the colon
            // as a .NET custom format string under invariant culture.
            input = TodayToken.Replace(input, m =>
                now.ToString(string.IsNullOrWhiteSpace(m.Groups[1].Value)
                    ? "yyyy-MM-dd"
                    : m.Groups[1].Value, CultureInfo.InvariantCulture));

            return input;
        }

        private static readonly Regex IsWeekdayToken = new Regex(
            @"<IsWeekday:([^<>]*)>", RegexOptions.IgnoreCase);
        private static readonly Regex IsNotWeekdayToken = new Regex(
            @"<IsNotWeekday:([^<>]*)>", RegexOptions.IgnoreCase);
        private static readonly Regex IsDayOfMonthToken = new Regex(
            @"<IsDayOfMonth:([^<>]*)>", RegexOptions.IgnoreCase);
        private static readonly Regex IsNotDayOfMonthToken = new Regex(
            @"<IsNotDayOfMonth:([^<>]*)>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Splits the comma list, trims each entry, ignores empty ones and compares
        /// case-insensitively, so 'monday, FRIDAY' matches Friday, while day-of-month '05' never
        /// matches because the actual value is '5'.
        /// </summary>
        private static bool MatchesAny(string candidates, string actual)
        {
            return candidates.Split(',').Select(it => it.Trim())
                .Any(it => it.Length > 0 && string.Equals(it, actual, StringComparison.OrdinalIgnoreCase));
        }

        private static string Bool(bool value) => value ? "true" : "false";

        private static readonly Regex TodayToken = new Regex(
            @"<Today(?::([^<>]*))?>", RegexOptions.IgnoreCase);
    }
}
