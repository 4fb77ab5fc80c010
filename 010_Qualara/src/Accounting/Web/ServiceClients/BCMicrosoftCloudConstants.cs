/*
 * Holds fixed length limits and text patterns for Business Central cloud settings; company and
 * tenant ids are matched as anchored, hyphenated 8-4-4-4-12 hex GUIDs, each regex compiled once.
 */
using System.Text.RegularExpressions;

namespace Qualara.Accounting.Web.ServiceClients
{
    public static class BCMicrosoftCloudConstants
    {
        public const int AppendixNumberPrefixMaxLength = 5;
        public const int DimensionCodeMaxLength = 255;
        public const int DimensionValueCodeMaxLength = 255;

        /// <summary>
        /// The * quantifier also accepts an empty string; "AB_12" matches, while "A-1" does not.
        /// </summary>
        public const string AppendixNumberPrefixPattern = "^[_a-zA-Z0-9]*$";

        public static readonly Regex CompanyIdPattern = new Regex("^[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}$", RegexOptions.Compiled);
        public static readonly Regex TenantIdPattern = new Regex("^[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}$", RegexOptions.Compiled);
    }
}
