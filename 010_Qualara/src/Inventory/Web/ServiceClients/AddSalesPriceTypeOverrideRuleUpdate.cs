/*
 * Adds an override rule to a sales price type, made up of its kind, the overriding price type id,
 * StockOuId and StockOuIdToCheck; all four are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddSalesPriceTypeOverrideRuleUpdate : IModelUpdateContract<SalesPriceType>
{
    public required SalesPriceOverrideRuleKind Kind { get; set; }
    public required int OverrideSalesPriceTypeId { get; set; }
    public required int StockOuId { get; set; }
    public required int StockOuIdToCheck { get; set; }
}
