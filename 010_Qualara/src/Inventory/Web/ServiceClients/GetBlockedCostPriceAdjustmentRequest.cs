/*
 * Request for one blocked cost price adjustment identified by its required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GetBlockedCostPriceAdjustmentRequest : IRequest
{
    public required int Id { get; set; }
}
