// Generated
#nullable disable

using System;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Same layout as the sales invoice rebook result; Kind uses its own enum type.
/// </summary>
public class RebookPurchaseInvoicesResult
{
    /// <summary>
    /// Unique generated ID of accounting byte array request
    /// </summary>
    public Guid? BulkGuid { get; set; }

    public RebookPurchaseInvoicesResultKind Kind { get; set; }

    /// <summary>
    /// Count of requisitions sent for accounting
    /// </summary>
    public int RequisitionsCount { get; set; }
}
