/*
 * Offers two string checks: one for letters and digits, one for Base64 shape.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Qualara.Core.Util
{
    public class ValidatioUtils
    {
        private static readonly Regex Base64Regex = new("^(?:[A-Za-z0-9+/]{4})*(?:[A-Za-z0-9+/]{2}==|[A-Za-z0-9+/]{3}=)?$", RegexOptions.Compiled);

        public static bool IsStringAlphanumeric(string source)
        {
            // Null, empty and whitespace-only strings count as alphanumeric; letters must be
            // ASCII, but char.IsDigit also accepts non-ASCII Unicode digits.
            return string.IsNullOrWhiteSpace(source) || !source.ToCharArray().Any(c => !(char.IsDigit(c) || ('a' <= c && c <= 'z') || ('A' <= c && c <= 'Z')));
        }

        public static bool IsBase64String(string base64String)
        {
            // An empty string matches and a null one throws; otherwise the length must be a
            // multiple of four, with at most two trailing = signs.
            return Base64Regex.IsMatch(base64String);
        }
    }
}
