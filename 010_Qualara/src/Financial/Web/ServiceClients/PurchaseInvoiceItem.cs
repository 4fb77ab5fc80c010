/*
 * Carries one purchase invoice line: quantities and prices in both base and item currency, VAT and
 * discount amounts, account data, and stock location. It also holds references to the related
 * order, delivery and sale items, flags that ask for product cost, name or price updates, and the
 * instance drafts it creates or references. The line keeps both a back reference to its parent
 * invoice and that invoice's id.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseInvoiceItem Id={Id}")]
public class PurchaseInvoiceItem {
   /// <summary>
   /// Nothing in this class converts between Price and PriceInCurrency or computes Amount,
   /// AmountWithVat or VatAmount; all of these values arrive already set.
   /// </summary>
   public decimal Amount { get; set; }
   public decimal AmountWithVat { get; set; }
   public bool BypassAutomaticPriceChange { get; set; }
   public ContraAccountSettings? ContraAccountSettings { get; set; }
   public int? CostProductInstanceId { get; set; }
   public ModificationInfo CreatedInfo { get; set; }
   public decimal DeliveredQuantity { get; set; }
   public IList<PurchaseInvoiceItemDelivery> Deliveries { get; set; }
   public DateTimeOffset? DeliveryDate { get; set; }
   public decimal DiscountAmount { get; set; }
   /// <summary>
   /// Declared non-nullable but not created by the constructor, so it stays null until assigned.
   /// </summary>
   public PurchaseInvoiceItemFinancialData FinancialData { get; set; }
   public int Id { get; set; }
   public string? InitialPurchaseIdentifier { get; set; }
   public IList<PurchaseProductInstanceDraft> InstanceDrafts { get; set; }
   public PurchaseDeliveryItemInventoryData? InventoryItemData { get; set; }
   public bool IsCostExcludedFromStockValue { get; set; }
   public bool IsCurrencyAmountPrimary { get; set; }
   public bool IsExemptVat { get; set; }
   public bool IsFinancialDataChangedManually { get; set; }
   public CurrencyInfo? ItemCurrency { get; set; }
   public StockLocation? Location { get; set; }
   public int Order { get; set; }
   public int? OriginalInvoiceItemId { get; set; }
   public decimal? PacketsQuantity { get; set; }
   public decimal Price { get; set; }
   public decimal PriceInCurrency { get; set; }
   public bool ProductCannotBeBooked { get; set; }
   public PurchaseDeliveryItemReference? PurchaseDeliveryItemReference { get; set; }
   /// <summary>
   /// Back reference to the parent invoice, stored next to PurchaseInvoiceId; nothing here keeps
   /// the two consistent.
   /// </summary>
   public PurchaseInvoice PurchaseInvoice { get; set; }
   public int PurchaseInvoiceId { get; set; }
   public PurchaseOrderItemReference? PurchaseOrderItemReference { get; set; }
   public decimal Quantity { get; set; }
   public IList<PurchaseInvoiceProductInstanceDraftReference> ReferencedInstanceDrafts { get; set; }
   public string? Remark { get; set; }
   public SaleEntityItemReference? SaleItemReference { get; set; }
   public decimal? SalesPrice { get; set; }
   public int? SalesPriceTypeId { get; set; }
   public int? StockAdjustmentAccountNumber { get; set; }
   public int? StockDraftEntryId { get; set; }
   public ModificationInfo? UpdatedInfo { get; set; }
   public bool UpdateProductCostPrice { get; set; }
   public bool UpdateProductDisplayName { get; set; }
   public bool UpdateProductSalesPrice { get; set; }
   public Guid Uuid { get; set; }
   public decimal VatAmount { get; set; }

   /// <summary>
   /// Creates the three lists empty so callers can add deliveries and drafts without null checks;
   /// every other reference property starts null.
   /// </summary>
   public PurchaseInvoiceItem(){
      Deliveries = new List<PurchaseInvoiceItemDelivery>();
      InstanceDrafts = new List<PurchaseProductInstanceDraft>();
      ReferencedInstanceDrafts = new List<PurchaseInvoiceProductInstanceDraftReference>();
   }
}
