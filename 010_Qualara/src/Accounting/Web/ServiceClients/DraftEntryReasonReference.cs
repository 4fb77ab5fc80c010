/*
 * Points at one reason for a draft entry, given as a source type string and a source id.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("DraftEntryReasonReference " + nameof(Id) + "={" + nameof(Id) + "}")]
public class DraftEntryReasonReference
{
    public int Id { get; set; }

    public int SourceId { get; set; }

    public string SourceType { get; set; }
}
