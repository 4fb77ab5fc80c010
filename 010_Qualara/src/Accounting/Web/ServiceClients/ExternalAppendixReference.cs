/*
 * Stored reference from an appendix to an external source, naming the source kind, id and
 * identifier, an alternative appendix number, a nullable related actor, and whether attachments
 * exist.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("ExternalAppendixReference Id={Id}")]
public class ExternalAppendixReference
{
    public string AlternativeAppendixNumber { get; set; }
    public bool HasAttachments { get; set; }
    public int Id { get; set; }
    public int? RelatedActorId { get; set; }
    public int SourceId { get; set; }
    public string SourceIdentifier { get; set; }
    public AccountingAppendixSourceKind SourceKind { get; set; }
}
