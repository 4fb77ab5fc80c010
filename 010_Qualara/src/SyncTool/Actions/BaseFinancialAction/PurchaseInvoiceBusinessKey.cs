using System;
using System.Globalization;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;

/// <summary>
/// Shared helpers for the purchase-invoice business key "{supplierActorId}|{supplierReference}".
/// Used by connectors that import and export supplier invoices so the
/// export can upsert by the same key the import wrote.
/// </summary>
public static class PurchaseInvoiceBusinessKey
{
    /// <summary>
    /// Only the first separator is significant in TryParse, so a reference containing '|' still
    /// round-trips.
    /// </summary>
    public const char Separator = '|';

    /// <summary>Builds the business key "{supplierActorId}|{supplierReference}".</summary>
    public static string Build(int? supplierActorId, string supplierReference)
    {
        // A null actor id becomes an empty prefix ("|REF"), which TryParse rejects.
        return $"{supplierActorId}{Separator}{supplierReference}";
    }

    /// <summary>
    /// Splits a business key back into its supplier actor id and supplier reference.
    /// Returns false when the key is not in the expected "{id}|{reference}" shape.
    /// </summary>
    public static bool TryParse(string businessKey, out int supplierActorId, out string supplierReference)
    {
        // Outs are reset first so every false return leaves 0 and "" rather than partial values.
        supplierActorId = 0;
        supplierReference = string.Empty;

        if (string.IsNullOrEmpty(businessKey))
        {
            return false;
        }

        // IndexOf finds the first '|', so "12|A|B" parses as actor 12 with reference "A|B".
        var separatorIndex = businessKey.IndexOf(Separator);
        if (separatorIndex < 0)
        {
            return false;
        }

        var actorIdPart = businessKey.Substring(0, separatorIndex);
        supplierReference = businessKey.Substring(separatorIndex + 1);

        // Invariant culture keeps parsing stable under the da-DA culture that Process sets; zero,
        // negative or empty-reference keys fail even if the shape matches.
        return int.TryParse(actorIdPart, NumberStyles.Integer, CultureInfo.InvariantCulture, out supplierActorId)
               && supplierActorId > 0
               && !string.IsNullOrEmpty(supplierReference);
    }
}
