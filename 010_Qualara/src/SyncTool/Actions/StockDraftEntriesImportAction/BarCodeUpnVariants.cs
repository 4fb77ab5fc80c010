/*
 * Expands a retail code into forms that differ only in leading zeros, so a lookup can match the
 * code however it was padded. GetEquivalentCodes trims the input, puts it first, then picks
 * variants by length: 11 characters gain one and two zeros, 12 gain one zero and lose a leading
 * zero, and 13 lose a leading "00" or "0". AddIfNew keeps repeats out of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Actions.StockDraftEntriesImportAction;

/// <summary>
/// Generates equivalent barcode/UPC representations for retail identifiers
/// that may arrive with leading zero padding.
/// </summary>
internal static class BarCodeUpnVariants
{
    private const int CompleteLength = 13;
    private const int IncompleteLength12 = 12;
    private const int IncompleteLength11 = 11;
    private const string LeadingOneZero = "0";
    private const string LeadingTwoZeroes = "00";

    /// <summary>
    /// Returns the supplied code plus equivalent variants.
    /// Examples:
    /// - 12000300115 -> 012000300115 and 0012000300115
    /// - 0012000300115 -> 12000300115 and 012000300115
    /// - 012000300115 -> 0012000300115 and 12000300115
    /// </summary>
    public static IReadOnlyList<string> GetEquivalentCodes(string code)
    {
        // Blank or null input gives an empty list, not a list holding the blank value.
        if (string.IsNullOrWhiteSpace(code))
            return Array.Empty<string>();

        string normalized = code.Trim();
        var variants = new List<string> { normalized };

        // Lengths other than 11, 12 or 13 match no case, so only the trimmed code is returned.
        switch (normalized.Length)
        {
            case IncompleteLength11:
                AddIfNew(variants, LeadingOneZero + normalized);
                AddIfNew(variants, LeadingTwoZeroes + normalized);
                break;

            case IncompleteLength12:
                AddIfNew(variants, LeadingOneZero + normalized);
                // For 012000300115 this adds 12000300115. A 12-character code without a leading
                // zero gets only the 13-character form.
                if (normalized.StartsWith("0", StringComparison.Ordinal))
                    AddIfNew(variants, normalized.Substring(LeadingOneZero.Length));
                break;

            case CompleteLength:
                // The "00" test comes before the single-zero test, so 0012000300115 yields both
                // 12000300115 and 012000300115 and not just the 12-character form.
                if (normalized.StartsWith(LeadingTwoZeroes, StringComparison.Ordinal))
                {
                    AddIfNew(variants, normalized.Substring(LeadingTwoZeroes.Length));
                    AddIfNew(variants, normalized.Substring(LeadingOneZero.Length));
                }
                else if (normalized.StartsWith("0", StringComparison.Ordinal))
                {
                    AddIfNew(variants, normalized.Substring(LeadingOneZero.Length));
                }
                break;
        }

        return variants;
    }

    private static void AddIfNew(List<string> variants, string candidate)
    {
        // The comparison ignores case, which matters only if a code holds letters.
        if (!variants.Contains(candidate, StringComparer.InvariantCultureIgnoreCase))
            variants.Add(candidate);
    }
}
