/*
 * Request naming one product category by its required Id, optionally scoped to an organizational
 * unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductCategoryInfoRequest: IRequest
    {
        public required int Id { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
