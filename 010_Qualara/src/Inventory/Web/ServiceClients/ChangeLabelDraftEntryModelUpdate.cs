/*
 * Optional changes to a label draft entry: bar code, quantity, sales price and its type, and stock
 * item.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class ChangeLabelDraftEntryModelUpdate
    : IModelUpdateContract<LabelDraftEntry>
{
    public Optional<int> BarCodeId { get; set; }
    public Optional<int> Quantity { get; set; }
    public Optional<decimal> SalesPrice { get; set; }
    public Optional<int?> SalesPriceTypeId { get; set; }
    /// <summary>
    /// Takes a whole StockItem object, not an id.
    /// </summary>
    public Optional<StockItem> StockItem { get; set; }
}
