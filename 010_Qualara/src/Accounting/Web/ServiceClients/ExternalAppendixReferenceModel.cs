/*
 * Carries the same source fields as ExternalAppendixReference, but without the Id or the
 * attachment flag.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ExternalAppendixReferenceModel
{
    public string AlternativeAppendixNumber { get; set; }
    public int? RelatedActorId { get; set; }
    public int SourceId { get; set; }
    public string SourceIdentifier { get; set; }
    public AccountingAppendixSourceKind SourceKind { get; set; }
}
