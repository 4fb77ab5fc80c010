/*
 * Request with a required VatSettlementDetails value and an Optional OrganizationalUnitId that
 * callers may leave unset.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetVatSettlementDataRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required VatSettlementDetails Details { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
}
