using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Qualara.Core.Extensions
{
    public static class StringExtensions
    {
        public static bool StartsWithAny(this string @string, params string[] prefixes)
        {
            // Uses culture-sensitive StartsWith. No prefixes gives false.
            return prefixes.Any(@string.StartsWith);
        }

        public static string Truncate(this string @string, int maxLength)
        {
            // The result includes the three-dot suffix, so it is exactly maxLength characters
            // long. For example, Truncate("abcdefgh", 6) gives "abc...".
            var realMaxLength = maxLength - "...".Length;

            // A string whose length equals maxLength is still truncated. A maxLength below 3 makes
            // the Substring call throw.
            if (string.IsNullOrEmpty(@string) || @string.Length < maxLength)
                return @string;

            return @string.Substring(0, realMaxLength) + "...";
        }

        public static bool EqualsIgnoreCase(this string s1, string s2)
        {
            return string.Equals(s1, s2, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EqualsInDanishIgnoreCase(this string s1, string s2)
        {
            // A new Danish culture comparer is built on every call.
            return StringComparer.Create(new CultureInfo("da-DK"), true).Equals(s1, s2);
        }

        /// <summary>
        /// http://stackoverflow.com/questions/8988581/finding-the-nth-occurrence-of-string
        /// </summary>
        public static int NthIndexOf(this string str, string pattern, uint n)
        {
            // n is 1-based. Asking for the zeroth occurrence is rejected.
            if (n == 0)
                throw new ArgumentException("n");

            if (n == 1)
                return str.IndexOf(pattern, 0, StringComparison.InvariantCulture);

            int pos = 0;
            while (n > 0)
            {
                pos = str.IndexOf(pattern, pos, StringComparison.InvariantCulture);
                if (pos == -1) break;
                n--;
                // Searching resumes one character past the previous match, so matches may overlap.
                // For example, "aaa" with pattern "aa" and n=2 finds the second match at index 1.
                pos++;
                if (pos >= str.Length)
                    break;
            }

            // The position was advanced past the match, so one is taken off to return the match
            // index. -1 means there are fewer than n occurrences.
            return n > 0 ? -1 : pos - 1;
        }

        /// <summary>
        ///     Returns a portion of this string, from the beginning of the string for a given size (length)
        /// </summary>
        /// <param name="size">
        ///     Optional size or length of the returned substring, starting from the beginning of the string.
        ///     No error will be raised if the size exceeds the input string length, or if the size evaluates to null. In such cases, the
        ///     entire string is returned.
        /// </param>
        public static string TakeSubstring(this string input, int? size = null)
        {
            if (size == null)
                return input;

            // A negative size makes Substring throw.
            var length = size.Value > input.Length
                ? input.Length
                : size.Value;

            return input.Substring(0, length);
        }

        public static string[] Split(this string value, string delimiter, StringSplitOptions options = StringSplitOptions.None)
        {
            return value.Split(new[] { delimiter }, options);
        }
    }
}
