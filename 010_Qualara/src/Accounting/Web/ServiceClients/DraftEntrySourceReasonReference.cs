/*
 * Reason reference carried by a DraftEntrySource, with the same shape as
 * DraftEntryReasonReference: id, source id and source type.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftEntrySourceReasonReference " + nameof(Id) + "={" + nameof(Id) + "}")]

public class DraftEntrySourceReasonReference
{
    public int Id { get; set; }

    public int SourceId { get; set; }

    public string SourceType { get; set; }
}
