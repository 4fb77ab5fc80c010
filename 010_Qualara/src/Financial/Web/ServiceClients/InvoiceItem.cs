/*
 * Models one invoice line: quantity, prices and amounts before and after discount and VAT,
 * currency, stock location and accounts, discounts, notes, and links to the invoice, a sales order
 * item, a customer subscription and an original item. Boolean flags such as IsPriceChangedManually
 * and IsStockAllocatedOnInvoice sit beside the values they concern.
 */
using System.Diagnostics;

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Shows as "InvoiceItem Id=5" in the debugger.
/// </summary>
[DebuggerDisplay($"{nameof(InvoiceItem)} Id={{{nameof(Id)}}}")]
public class InvoiceItem
{
    public decimal Amount { get; set; }
    public decimal AmountBeforeDiscount { get; set; }
    public decimal AmountWithoutVat { get; set; }
    public SalesItemCalculatedDiscount CalculatedDiscount { get; set; }
    public SaleContraAccountSettings ContraAccountSettings { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    public CustomerSubscription CustomerSubscription { get; set; }
    /// <summary>
    /// The subscription is held both as an object and as a nullable id; nothing in this class keeps
    /// the two in step.
    /// </summary>
    public int? CustomerSubscriptionId { get; set; }
    public IList<SalesItemDiscountReference> Discounts { get; set; }
    public int? EmployeeUserId { get; set; }
    public IList<SalesItemExcludedAutomaticDiscount> ExcludedAutomaticDiscounts { get; set; }
    public SalesItemFinancialData FinancialData { get; set; }
    public FixedPriceGroup FixedPriceGroup { get; set; }
    public bool ForceSaleAsNew { get; set; }
    public bool HasUsedVat { get; set; }
    public int Id { get; set; }
    public IList<SalesItemIncludedManualDiscount> IncludedManualDiscounts { get; set; }
    public string InitialSaleIdentifier { get; set; }
    public string InternalNote { get; set; }
    public string InternalNoteSource { get; set; }
    public SalesItemInventoryData InventoryItemData { get; set; }
    /// <summary>
    /// Likewise the invoice is held both as an object and as InvoiceId, so set both when moving an
    /// item.
    /// </summary>
    public Invoice Invoice { get; set; }
    public int InvoiceId { get; set; }
    public bool IsCostExcludedFromStockValue { get; set; }
    public bool IsCurrencyAmountPrimary { get; set; }
    public bool IsExemptDefaultVat { get; set; }
    public bool IsExemptVat { get; set; }
    public bool IsFinancialDataChangedManually { get; set; }
    public bool IsLocationChangedManually { get; set; }
    public bool IsPriceChangedManually { get; set; }
    public bool IsProductInstancePurchase { get; set; }
    public bool IsStockAllocatedOnInvoice { get; set; }
    /// <summary>
    /// Because ItemCurrency is required, a plain new InvoiceItem() without an initializer that sets
    /// it does not compile.
    /// </summary>
    public required CurrencyInfo ItemCurrency { get; set; }
    public StockLocation Location { get; set; }
    public decimal ManualDiscountAmount { get; set; }
    public int Order { get; set; }
    /// <summary>
    /// Null when the item has no original item.
    /// </summary>
    public int? OriginalInvoiceItemId { get; set; }
    public decimal? OverpriceAmount { get; set; }
    public bool OverrideSalesOrderItemAllocation { get; set; }
    public decimal Price { get; set; }
    public decimal PriceInCurrency { get; set; }
    public string PublicNote { get; set; }
    public string PublicNoteSource { get; set; }
    /// <summary>
    /// Quantity is decimal, so fractional quantities fit.
    /// </summary>
    public decimal Quantity { get; set; }
    public RelatedItemData RelatedItem { get; set; }
    public SalesOrderItemReference SalesOrderItemReference { get; set; }
    public SalesItemStockAccounts StockAccounts { get; set; }
    public decimal? SuggestedNetPrice { get; set; }
    /// <summary>
    /// The behavior kind uses the Inventory service clients' enum, named with its full namespace.
    /// </summary>
    public Qualara.Inventory.Web.ServiceClients.SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
    /// <summary>
    /// A Guid separate from the int Id.
    /// </summary>
    public Guid Uuid { get; set; }
    public decimal VatAmount { get; set; }

    /// <summary>
    /// The three discount lists start empty; every other reference property stays null until set.
    /// </summary>
    public InvoiceItem()
    {
        Discounts = [];
        ExcludedAutomaticDiscounts = [];
        IncludedManualDiscounts = [];
    }
}
