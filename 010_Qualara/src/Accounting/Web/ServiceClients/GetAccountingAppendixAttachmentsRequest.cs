/*
 * Request for the attachments of one appendix. Kind states whether AppendixIdOrNumber holds an id
 * or a number, and both must be set; the PDF filter, metadata record and organizational unit can
 * be left unset.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingAppendixAttachmentsRequest : IRequest
{
    public required int AppendixIdOrNumber { get; set; }

    public Optional<BoolFilterOptions> IsPdf { get; set; }

    public required AppendixIdOrNumberKind Kind { get; set; }

    public Optional<int> MetadataRecordId { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
