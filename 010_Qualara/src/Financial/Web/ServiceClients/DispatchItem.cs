/*
 * Describes one item of a dispatch: amounts before and after discount and with and without VAT,
 * prices in base and item currency, quantity, stock location and stock accounts, discount
 * references, and the excluded automatic and included manual discounts chosen for it, plus the
 * sales order item it references. The constructor starts the three discount lists empty.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DispatchItem Id={Id}")]
public class DispatchItem
{
    public decimal Amount { get; set; }
    public decimal AmountBeforeDiscount { get; set; }
    public decimal AmountWithoutVat { get; set; }
    public SalesItemCalculatedDiscount CalculatedDiscount { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public IList<SalesItemDiscountReference> Discounts { get; set; }
    public Dispatch Dispatch { get; set; }
    public int DispatchId { get; set; }
    public IList<SalesItemExcludedAutomaticDiscount> ExcludedAutomaticDiscounts { get; set; }
    public SalesItemFinancialData FinancialData { get; set; }
    public bool ForceSaleAsNew { get; set; }
    public bool HasUsedVat { get; set; }
    public int Id { get; set; }
    public IList<SalesItemIncludedManualDiscount> IncludedManualDiscounts { get; set; }
    public SalesItemInventoryData InventoryItemData { get; set; }
    public bool IsCurrencyAmountPrimary { get; set; }
    public bool IsExemptDefaultVat { get; set; }
    public bool IsExemptVat { get; set; }
    public bool IsFinancialDataChangedManually { get; set; }
    public bool IsProductInstancePurchase { get; set; }
    /// <summary>
    /// ItemCurrency is the only required property, so every object initializer must set it while
    /// all others may be left at their defaults.
    /// </summary>
    public required CurrencyInfo ItemCurrency { get; set; }
    public StockLocation Location { get; set; }
    public decimal ManualDiscountAmount { get; set; }
    public int Order { get; set; }
    /// <summary>
    /// OverpriceAmount, SuggestedNetPrice and its behavior kind are nullable, so each can be absent
    /// for an item.
    /// </summary>
    public decimal? OverpriceAmount { get; set; }
    public decimal Price { get; set; }
    public decimal PriceInCurrency { get; set; }
    public decimal Quantity { get; set; }
    public RelatedItemData RelatedItem { get; set; }
    public SalesOrderItemStrictReference SalesOrderItemReference { get; set; }
    public SalesItemStockAccounts StockAccounts { get; set; }
    public decimal? SuggestedNetPrice { get; set; }
    public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    public Guid Uuid { get; set; }
    public decimal VatAmount { get; set; }

    /// <summary>
    /// Starts the three discount lists empty so items can be built and enumerated without null
    /// checks; the other reference-typed properties start null.
    /// </summary>
    public DispatchItem()
    {
        Discounts = new List<SalesItemDiscountReference>();
        ExcludedAutomaticDiscounts = new List<SalesItemExcludedAutomaticDiscount>();
        IncludedManualDiscounts = new List<SalesItemIncludedManualDiscount>();
    }
}
