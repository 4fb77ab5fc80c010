/*
 * Reduces a string to ASCII letters and digits, and returns an empty string for null or whitespace
 * input.
 */
using System.Linq;

namespace Qualara.Core.Util
{
    public class AlphanumericUtils
    {
        public static string ToAlphanumericString(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return string.Empty;
            }

            char[] arr = source.ToCharArray();
            // char.IsDigit also accepts non-ASCII decimal digits, so those are kept as well.
            var newChars = arr.Where(c => char.IsDigit(c)
                                          || (c >= 'a' && c <= 'z')
                                          || (c >= 'A' && c <= 'Z')).ToList();
            return string.Join(string.Empty, newChars);
        }
    }
}
