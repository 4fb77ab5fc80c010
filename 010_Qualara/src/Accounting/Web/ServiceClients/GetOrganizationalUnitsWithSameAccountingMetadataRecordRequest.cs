/*
 * Request carrying one required OrganizationalUnitId integer that the compiler forces callers to
 * supply.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int OrganizationalUnitId { get; set; }
}
