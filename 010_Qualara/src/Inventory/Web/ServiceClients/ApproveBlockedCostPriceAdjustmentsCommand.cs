/*
 * Command with no result whose required criteria select blocked cost price adjustments.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ApproveBlockedCostPriceAdjustmentsCommand : ICommand
{
    public required BlockedCostPriceAdjustmentCriteria Criteria { get; set; }
}
