/*
 * Request with a single required EntryId, set by the object initializer.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckStockCostPriceAdjustmentsHandledInAccountingRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required int EntryId { get; set; }
}
