using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Returns the input string with its leading uppercase characters converted to lowercase.
        /// </summary>
        /// <param name="s">The string to convert.</param>
        /// <returns>The input string with its leading uppercase characters converted to lowercase.</returns>
        public static string ToCamelCase(this string s)
        {
            var sb = new System.Text.StringBuilder();

            // Lowercases the leading capitals but leaves the last one of a run that starts a word,
            // e.g. "URLValue" becomes "urlValue"; a lone "ABC" becomes "abc".
            for (int i = 0; i < s.Length; i++)
            {
                if (char.IsLower(s[i])) // If the character is already lowercase, we're done. Append the rest of the string and break out.
                {
                    sb.Append(s.Substring(i));
                    break;
                }

                if (i != 0 && i < s.Length - 1 && char.IsLower(s[i + 1])) // If not the first character and the next char is lowercase, append the remainder of the string.
                {
                    sb.Append(s.Substring(i));
                    break;
                }

                sb.Append(char.ToLowerInvariant(s[i]));
            }

            return sb.ToString();
        }

        public static IEnumerable<string> WhereNotNullOrEmpty(this IEnumerable<string?> source) =>
            source.Where(it => !it.IsNullOrEmpty());
    }
}
