namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Describes a property by which EAN requisitions may be sorted in the overview.
/// </summary>
public enum InvoiceEanRequisitionSortProperty
{
    /// <summary>
    /// Values start at 1, so default(enum), which is 0, is not a defined sort property.
    /// </summary>
    InvoiceIdentifier = 1,
    CreatedAt = 2,
    ProcessedAt = 3,
    SentAt = 4,
    Customer = 5
}
