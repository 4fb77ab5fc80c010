/*
 * Describes one item to add to a label draft and is used as an element of
 * AddItemsToLabelDraftCommand.Items; none of its members is required.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddItemToLabelDraftModel
{
    public int BarCodeId { get; set; }
    public int LabelDraftId { get; set; }
    public int Quantity { get; set; }
    public Optional<decimal> SalesPrice { get; set; }
    public Optional<int> SalesPriceTypeId { get; set; }
    /// <summary>
    /// The null-forgiving initializer leaves this null until it is assigned, despite its
    /// non-nullable type.
    /// </summary>
    public StockItem StockItem { get; set; } = null!;
}
