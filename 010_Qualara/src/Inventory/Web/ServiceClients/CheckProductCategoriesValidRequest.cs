/*
 * Request whose only member is an OrganizationalUnitId wrapped in Optional, so it may be omitted.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckProductCategoriesValidRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }
}
