/*
 * Flat read model for one inventory entry. It combines stock figures such as count, reserved
 * count, cost price and cost amount with sales figures such as prices, discounts, VAT rate,
 * DbAmount and DgAmount. It also holds references to the appendix, product, variant, instance,
 * location, supplier, customer and source. Links that may be absent are nullable ints, while
 * ProductId and OrganizationalUnitId are non-nullable.
 */
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// The debugger shows this entry as "AggregatedInventoryEntryInfo Id=" followed by its Id, for
/// example Id=7, because the doubled braces leave a literal {Id} for the debugger to evaluate.
/// </summary>
[DebuggerDisplay($"{nameof(AggregatedInventoryEntryInfo)} Id={{Id}}")]
public class AggregatedInventoryEntryInfo
{
    public string? AlternativeAppendixNumber { get; set; }
    public string? AppendixDescription { get; set; }
    public int? AppendixId { get; set; }
    public int? AppendixNo { get; set; }

    public decimal CostAmount { get; set; }

    public decimal CostPrice { get; set; }
    public decimal Count { get; set; }
    public DateTimeOffset CreatedAt { get; set; }
    public int CreatedBy { get; set; }
    public int? CustomerActorId { get; set; }
    public decimal DbAmount { get; set; }
    public string? Description { get; set; }
    public decimal DgAmount { get; set; }
    public decimal DiscountAmount { get; set; }
    public decimal DiscountPerUnit { get; set; }
    public DateTimeOffset EffectiveFinancialDate { get; set; }
    public int? ExternalReferenceSourceId { get; set; }
    public string? ExternalReferenceSourceType { get; set; }
    public DateTimeOffset? FinancialDate { get; set; }
    public int Id { get; set; }
    public InventoryEntryKind InventoryEntryKind { get; set; }
    public bool IsAccountingGenerated { get; set; }
    public bool IsFinancialDateSupported { get; set; }
    public bool? IsInstancePurchase { get; set; }
    /// <summary>
    /// The supplier object and its id are separate auto-properties that are not kept in step here,
    /// and either can be null.
    /// </summary>
    public ProductSupplier? MainProductSupplier { get; set; }
    public int? MainProductSupplierId { get; set; }
    public decimal MarkupPercentage { get; set; }
    public decimal NetSalesPrice { get; set; }
    public decimal NetSalesPriceWithoutVat { get; set; }
    public NonStockEntryKind? NonStockEntryKind { get; set; }
    public int? OperatorId { get; set; }
    public int OrganizationalUnitId { get; set; }

    public int? OriginalOperatorId { get; set; }

    /// <summary>
    /// Product is a nullable object next to the non-nullable ProductId, so the id can be set
    /// without the object.
    /// </summary>
    public Product? Product { get; set; }
    public int ProductId { get; set; }
    public int? ProductInstanceId { get; set; }
    public string? ProductInstanceSerialNumber { get; set; }
    public string? ProductLocationDisplayName { get; set; }
    public int? ProductLocationId { get; set; }

    public string? ProductVariantDisplayName { get; set; }

    public int? ProductVariantId { get; set; }
    public decimal ReservedCount { get; set; }
    public decimal SalesAmount { get; set; }
    public decimal SalesAmountBeforeDiscount { get; set; }
    public decimal SalesPrice { get; set; }
    public decimal? SalesPriceVatRate { get; set; }
    public int? SourceId { get; set; }
    public string? SourceIdentifier { get; set; }
    public int? SourceOrganizationalUnitId { get; set; }
    public string? SourceType { get; set; }
    public DateTimeOffset StockDate { get; set; }
    public int? SupplierActorId { get; set; }
}
