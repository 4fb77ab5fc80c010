namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a property by which EAN requisitions may be sorted in the overview.
/// </summary>
public enum IncomingEanRequisitionSortProperty
{
    /// <summary>
    /// Numbering starts at 1, so default(enum), which is 0, is not a valid sort property.
    /// </summary>
    PurchaseInvoiceIdentifier = 1,
    CreatedAt = 2,
    ProcessedAt = 3,
    FileName = 4
}
