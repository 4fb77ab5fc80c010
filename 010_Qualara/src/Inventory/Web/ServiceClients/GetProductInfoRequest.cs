/*
 * Request for one product info by required Id, with an optional shadow switch and an optional
 * organization unit scope.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInfoRequest: IRequest
    {
        public required int Id { get; set; }

        public Optional<bool> InShadow { get; set; }
        public Optional<int> OrganizationUnitId { get; set; }
    }
}
