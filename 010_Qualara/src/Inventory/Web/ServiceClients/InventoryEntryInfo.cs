/*
 * Carries one inventory entry as a flat set of settable properties with no logic of its own, so
 * any rule about which members are filled comes from the code that builds or reads it. Several
 * related records appear twice, once as an object (Product, ProductInstance, ProductLocation,
 * ProductVariant, StockAppendix, StockDraft, MainProductSupplier) and once as its id, and nothing
 * here keeps the two in step. Money and counts are decimal, and absent values use nullable types
 * rather than sentinel numbers.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows only the Id, so the other members have to be expanded to inspect them.
    /// </summary>
    [DebuggerDisplay("InventoryEntryInfo Id={Id}")]
    public class InventoryEntryInfo
    {
        public int? AppendixSourceId { get; set; }
        public string AppendixSourceIdentifier { get; set; }
        public string AppendixSourceType { get; set; }
        /// <summary>
        /// BookedAt, BookedBy and BookingOperationId are all nullable and set independently, and no
        /// member here ties them together.
        /// </summary>
        public DateTimeOffset? BookedAt { get; set; }
        public int? BookedBy { get; set; }
        public int? BookingOperationId { get; set; }
        public decimal CostAmount { get; set; }
        public decimal CostPrice { get; set; }
        public decimal Count { get; set; }
        public DateTimeOffset CreatedAt { get; set; }
        public int CreatedBy { get; set; }
        public int? CustomerActorId { get; set; }
        public decimal DbAmount { get; set; }
        public string Description { get; set; }
        public decimal DgAmount { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal DiscountPerUnit { get; set; }
        /// <summary>
        /// EffectiveFinancialDate is non-nullable while FinancialDate is nullable, and this class
        /// does not derive one from the other.
        /// </summary>
        public DateTimeOffset EffectiveFinancialDate { get; set; }
        public ExternalStockEntryReference ExternalReference { get; set; }
        public DateTimeOffset? FinancialDate { get; set; }
        public int Id { get; set; }
        public InventoryEntryKind InventoryEntryKind { get; set; }
        public bool IsAccountingGenerated { get; set; }
        public bool IsFinancialDateSupported { get; set; }
        public bool? IsInstancePurchase { get; set; }
        public ProductSupplier MainProductSupplier { get; set; }
        public int? MainProductSupplierId { get; set; }
        public decimal MarkupPercentage { get; set; }
        public decimal NetSalesPrice { get; set; }
        public decimal NetSalesPriceWithoutVat { get; set; }
        public int? NonStockAppendixId { get; set; }
        public int? NonStockEntryId { get; set; }
        public NonStockEntryKind? NonStockEntryKind { get; set; }
        public int? OperatorId { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int? OriginalOperatorId { get; set; }
        public Product Product { get; set; }
        /// <summary>
        /// ProductId is a non-nullable int while the Product object may be null, so an unpopulated
        /// instance can have both a zero id and a missing object.
        /// </summary>
        public int ProductId { get; set; }
        public ProductInstance ProductInstance { get; set; }
        public int? ProductInstanceId { get; set; }
        public ProductLocation ProductLocation { get; set; }
        public int? ProductLocationId { get; set; }
        public ProductVariant ProductVariant { get; set; }
        public int? ProductVariantId { get; set; }
        public decimal ReservedCount { get; set; }
        public decimal SalesAmount { get; set; }
        public decimal SalesAmountBeforeDiscount { get; set; }
        public decimal SalesPrice { get; set; }
        public decimal? SalesPriceVatRate { get; set; }
        public int? SourceOrganizationalUnitId { get; set; }
        public StockAppendix StockAppendix { get; set; }
        public int? StockAppendixId { get; set; }
        public DateTimeOffset StockDate { get; set; }
        public StockDraft StockDraft { get; set; }
        public int? StockDraftId { get; set; }
        public int? StockEntryId { get; set; }
        public int? SupplierActorId { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
    }
}
