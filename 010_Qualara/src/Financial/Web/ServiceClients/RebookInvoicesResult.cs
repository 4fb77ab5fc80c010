// Generated
#nullable disable

using System;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// BulkGuid is nullable, so callers must handle results where no bulk request was generated.
/// </summary>
public class RebookInvoicesResult
{
    /// <summary>
    /// Unique generated ID of accounting byte array request
    /// </summary>
    public Guid? BulkGuid { get; set; }

    public RebookInvoicesResultKind Kind { get; set; }

    /// <summary>
    /// Count of requisitions sent for accounting
    /// </summary>
    public int RequisitionsCount { get; set; }
}
