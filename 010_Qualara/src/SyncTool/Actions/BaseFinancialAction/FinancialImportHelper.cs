using System;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;

/// <summary>
/// Helpers shared by financial imports for mapping external identifiers into a reserved numeric
/// range.
/// </summary>
public static class FinancialImportHelper
{
    /// <summary>
    /// Force identifier larger than X by adding the identifier's trailing digits to X
    /// Example: identifier is 4129, value set to 300000, then the identifer becomes 304129
    /// Example: identifier is 4129, value set to 300000000, then the identifer becomes 300004129
    /// </summary>
    public static int? ForceIdentifierLargerThan(int? identifier, int forceIdentifierLargerThan)
    {
        // Null passes through unchanged so optional identifiers need no special casing by callers.
        if (identifier == null)
        {
            return null;
        }

        // Identifiers already at or above the threshold are kept as they are, so the mapping
        // applies only below it.
        if (identifier >= forceIdentifierLargerThan)
        {
            return identifier;
        }

        // The modulus keeps one digit fewer than the threshold has: threshold 300000 (6 digits)
        // keeps 4129 % 100000 = 4129, giving 304129. Digits beyond that are dropped, so 123456
        // with threshold 300000 gives 323456.
        var lengthOfThreshold = forceIdentifierLargerThan.ToString().Length;

        return forceIdentifierLargerThan
               + identifier % (int)Math.Pow(10, lengthOfThreshold - 1);
    }
}
