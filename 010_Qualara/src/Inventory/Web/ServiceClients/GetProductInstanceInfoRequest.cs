/*
 * Request for one product instance info by required Id, optionally scoped to an organization unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceInfoRequest: IRequest
    {
        public required int Id { get; set; }
        public Optional<int> OrganizationUnitId { get; set; }
    }
}
