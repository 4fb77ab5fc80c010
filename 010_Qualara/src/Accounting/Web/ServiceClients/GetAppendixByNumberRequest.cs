/*
 * Request for one appendix by its required number. The search can be narrowed by metadata record
 * and by organizational unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixByNumberRequest : IRequest
{
    public required int AppendixNo { get; set; }

    public Optional<int> MetadataRecordId { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
