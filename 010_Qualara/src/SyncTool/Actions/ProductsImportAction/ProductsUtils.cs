/*
 * Normalizes raw product identifiers into an upper-case form through the
 * FixNotValidIdentifierChars string extension, choosing between two allowed-character patterns.
 * The choice comes from the static UseMisaviaIdentifierValidationRules flag, which is shared
 * process-wide. ApplyStepValidationRule must therefore run for a step before identifiers are fixed
 * for it, and the flag stays as set for later steps until something changes it.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public static class ProductsUtils
    {
        /// <summary>
        /// Matches any character outside the allowed set, and each match is replaced by "/".
        /// </summary>
        private static readonly Regex WrongProductIdentifierCharRegex =
            new Regex(
                @"[^ ._a-zA-Z0-9ÆØÅæøåäöåÄÖÅÜüÄäß\+\-\/\\#\(\)]", RegexOptions.Compiled);

        /// <summary>
        /// Same pattern with a comma added to the allowed set, built by rewriting the leading "[^ "
        /// of the base pattern's text.
        /// </summary>
        private static readonly Regex WrongProductIdentifierCharRegexSapera =
                        new Regex(
                            WrongProductIdentifierCharRegex.ToString().Replace(@"[^ ", @"[^ ,"), RegexOptions.Compiled);

        public static bool UseMisaviaIdentifierValidationRules;

        public static void ApplyStepValidationRule(StepSettings step)
        {
            // A null step leaves the flag at its current value.
            if (step == null)
            {
                return;
            }

            UseMisaviaIdentifierValidationRules = step.GetBooleanParameterValue(BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules);
        }

        public static string FixNotValidIdentifierChars(this string sourceIdentifier)
        {
            if (sourceIdentifier == null)
            {
                return null;
            }

            //normalize several types of hyphen chars to a plain hyphen
            sourceIdentifier = sourceIdentifier
                .Replace('‑', '-')
                .Replace('‐', '-')
                .Replace('–', '-')
                .Replace('—', '-');

            //cut off linefeed or return chars at the end
            var p = sourceIdentifier.IndexOfAny(new char[] { '\n', '\r' });

            // A line break at index 0 is not cut. For "\nab\ncd", Trim removes the leading break,
            // and the inner one is then replaced, giving "AB/CD".
            if (p > 0)
            {
                sourceIdentifier = sourceIdentifier.Substring(0, p);
            }

            var targetIdentifier =
                (UseMisaviaIdentifierValidationRules ? WrongProductIdentifierCharRegexSapera : WrongProductIdentifierCharRegex)
                    .Replace(sourceIdentifier.Trim(), "/");

            //Remove illegal first chars
            if (UseMisaviaIdentifierValidationRules)
            {
                // Any leading character from this list gets a "0" prefix, but only leading "/" and
                // "*" are stripped. For example, "-A1" becomes "0-A1" and "//A1" becomes "0A1".
                if (targetIdentifier.Length > 0 && " ,._+-/\\#()*".IndexOf(targetIdentifier[0]) >= 0)
                {
                    targetIdentifier = "0" + targetIdentifier.TrimStart('/', '*');
                }
            }
            else
            {
                // Here only a leading "/" or "*" is swapped for "0". For example, "?AB" first
                // becomes "/AB" through the regex and then "0AB".
                foreach (var illegalStartChar in new[] { '/', '*' })
                {
                    if (targetIdentifier.StartsWith(illegalStartChar.ToString()))
                    {
                        targetIdentifier = "0" + targetIdentifier.TrimStart(illegalStartChar);
                    }
                }
            }

            targetIdentifier = targetIdentifier.Trim().ToUpper();

            //identifier must be cut off at the 100th char
            if (UseMisaviaIdentifierValidationRules && targetIdentifier.Length > 100)
            {
                // Only these rules cap the length, and the final Trim drops any space the cut
                // leaves at the end.
                targetIdentifier = targetIdentifier.Substring(0, 100);
            }

            return targetIdentifier.Trim();
        }

    }
}
