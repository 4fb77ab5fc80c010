/*
 * Request for a metadata record model by organizational unit. The unit Id and the set of
 * properties to load are both optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingMetadataRecordModelByOrganizationalUnitRequest : IRequest
{
    public Optional<int> OrganizationalUnitId { get; set; }

    public Optional<AccountingMetadataRecordModelProperties> PropertiesToLoad { get; set; }
}
