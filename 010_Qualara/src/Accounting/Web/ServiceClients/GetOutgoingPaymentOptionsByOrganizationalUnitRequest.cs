/*
 * Request whose only property, OrganizationalUnitId, is an Optional integer that is not required,
 * so callers may omit it.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetOutgoingPaymentOptionsByOrganizationalUnitRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
}
