/*
 * Command naming an entity and an organizational unit by id; it declares Unit as its typed result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AddProductDashboardTabToInheritanceLevelsBelowCommand : ICommandWithResult<Unit>
    {
        public required int EntityId { get; set; }
        public required int OrganizationalUnitId { get; set; }
    }
}
