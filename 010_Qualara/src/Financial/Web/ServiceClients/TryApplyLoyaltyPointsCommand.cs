/*
 * Command that returns a LoyaltyPointsResult for a customer, built from inventory data and a
 * points source given by kind and entity id. Actor group ids and the organizational unit are
 * wrapped in Optional and are not required, so an initializer may leave them out.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class TryApplyLoyaltyPointsCommand : ICommandWithResult<LoyaltyPointsResult>
    {
        public Optional<List<int>> CustomerActorGroupIds { get; set; }
        public required int CustomerId { get; set; }
        public required List<LoyaltyInventoryData> InventoryData { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }

        public required int PointsSourceEntityId { get; set; }
        public required LoyaltyPointsSourceKind PointsSourceKind { get; set; }
    }
}
