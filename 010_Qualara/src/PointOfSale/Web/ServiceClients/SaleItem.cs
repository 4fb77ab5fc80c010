/*
 * Represents one sale line: quantity, price and amount, discount parts, financial and inventory
 * data, stock location, conversion source, exchange labels and optional related-item data.
 */
using System.Diagnostics;
using Qualara.Financial.Web.ServiceClients;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SaleItem Id={Id}")]
public class SaleItem {
    public decimal Amount { get; set; }
    /// <summary>
    /// Null when no calculated-discount amount is set. Amount itself is a plain decimal and
    /// defaults to 0.
    /// </summary>
    public decimal? AmountWithCalculatedDiscounts { get; set; }
    public DiscountAmountKind CalculatedDiscountAmountKind { get; set; }
    public SaleItemConvertSource ConvertSource { get; set; }
    public decimal DiscountAmount { get; set; }
    public List<ExchangeLabel> ExchangeLabels { get; set; }
    public SaleItemFinancialData FinancialData { get; set; }
    public decimal GlobalDiscountPartAmount { get; set; }
    public int Id { get; set; }
    public SaleItemInventoryData InventoryData { get; set; }
    public bool IsLimitExceeded { get; set; }
    public SaleItemStockLocation Location { get; set; }
    public decimal Price { get; set; }
    public decimal Quantity { get; set; }
    public PosRelatedItemData? RelatedItemData { get; set; }
    public decimal? SuggestedNetPrice { get; set; }
    public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }
    public Guid Uuid { get; set; }

    /// <summary>
    /// ExchangeLabels starts as an empty list, so callers can add to it without a null check. The
    /// other reference properties stay unset.
    /// </summary>
    public SaleItem() {
        ExchangeLabels = new List<ExchangeLabel>();
    }

}
