/*
 * Request for all drafts, optionally filtered by metadata record and by organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAllDraftsRequest : IRequest
{
    public Optional<int> MetadataRecordId { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
