/*
 * External appendix source record in which every member except Id is required, so initializers
 * must set the source kind, id, identifier and type, the alternative number, and the related actor
 * even when that actor is null.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("ExternalAppendixReferenceSource Id={Id}")]
public class ExternalAppendixReferenceSource
{
    public required string AlternativeAppendixNumber { get; set; }
    public int Id { get; set; }
    public required int? RelatedActorId { get; set; }
    public required int SourceId { get; set; }
    public required string SourceIdentifier { get; set; }
    public required AccountingAppendixSourceKind SourceKind { get; set; }
    public required string SourceType { get; set; }
}
