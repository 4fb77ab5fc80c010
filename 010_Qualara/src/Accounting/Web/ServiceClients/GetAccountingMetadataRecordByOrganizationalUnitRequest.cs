/*
 * Request whose only field, an organizational unit Id, is optional and may be omitted.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingMetadataRecordByOrganizationalUnitRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }
}
