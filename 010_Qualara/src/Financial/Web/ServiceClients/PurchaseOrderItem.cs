/*
 * One purchase order line: its ordered, delivered, invoiced and stocked quantities, prices in base
 * and item currency, product inventory data, stock location and an optional link to a sale item.
 */
namespace Qualara.Financial.Web.ServiceClients;

using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

/// <summary>
/// The debugger display shows only the Id.
/// </summary>
[DebuggerDisplay("PurchaseOrderItem Id={Id}")]
public class PurchaseOrderItem {
   /// <summary>
   /// The four quantity fields are stored independently; no code here checks them against Quantity.
   /// </summary>
   public decimal AddedToStockQuantity { get; set; }
   public decimal Amount { get; set; }
   public ModificationInfo CreatedInfo { get; set; }
   public decimal DeliveredQuantity { get; set; }
   public DateTimeOffset? ExpectedDeliveryDate { get; set; }
   public int Id { get; set; }
   public PurchaseItemInventoryData InventoryItemData { get; set; }
   public decimal InvoicedQuantity { get; set; }
   public bool IsCurrencyAmountPrimary { get; set; }
   public bool IsExemptVat { get; set; }
   public CurrencyInfo ItemCurrency { get; set; }
   public StockLocation Location { get; set; }
   public int Order { get; set; }
   public decimal? PacketsQuantity { get; set; }
   public decimal Price { get; set; }
   public decimal PriceInCurrency { get; set; }
   /// <summary>
   /// Back reference to the parent order, stored next to PurchaseOrderId; nothing here keeps the
   /// two consistent.
   /// </summary>
   public PurchaseOrder PurchaseOrder { get; set; }
   public int PurchaseOrderId { get; set; }
   public decimal Quantity { get; set; }
   public string Remark { get; set; }
   public SaleEntityItemReference? SaleItemReference { get; set; }
   public decimal? SalesPrice { get; set; }
   public ModificationInfo? UpdatedInfo { get; set; }
   public bool UpdateProductSalesPrice { get; set; }
   public Guid Uuid { get; set; }
}
