using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Discount filter that matches by a DiscountStockItemFilterModel.
/// </summary>
public class StockItemDiscountFilter : IDiscountFilter
{
    public DiscountStockItemFilterModel StockItem { get; set; }
}
