using System;
using System.Diagnostics;
using System.Linq;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The debugger text reads ExternalReference.SourceType without a null check, unlike Appendix,
    /// so ExternalReference is expected to be set whenever this is evaluated.
    /// </summary>
    [DebuggerDisplay("{Id} {StockDate} {Count}/{ReservedCount} {CostPrice}kr {ExternalReference.SourceType} {Appendix?.Source?.SourceType} {Appendix?.Source?.SourceIdentifier}")]
    public class StockEntry
    {
        public StockAppendix? Appendix { get; set; }

        public DateTimeOffset BookDate { get; set; }

        public decimal CostAmount { get; set; }

        public decimal CostPrice { get; set; }

        /// <summary>
        /// Count minus ReservedCount is what can still be used; a Count of 10 with ReservedCount 4
        /// leaves 6.
        /// </summary>
        public decimal Count { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int CreatedBy { get; set; }

        public ExternalStockEntryReference? CreditNoteExternalReference { get; set; }

        public int? CustomerActorId { get; set; }

        /// <summary>
        /// The Db and Dg amounts are supplied already computed; nothing here derives them from the
        /// sales and cost amounts.
        /// </summary>
        public decimal DbAmount { get; set; }

        public string? Description { get; set; }

        public decimal DgAmount { get; set; }

        public decimal DiscountAmount { get; set; }

        public decimal DiscountPerUnit { get; set; }

        /// <summary>
        /// The effective financial date of an entry. Depends on <see cref="FinancialDate"/> and <see cref="IsFinancialDateSupported"/> properties.
        /// </summary>
        public DateTimeOffset EffectiveFinancialDate { get; set; }

        public ExternalStockEntryReference? ExternalReference { get; set; }

        public DateTimeOffset? FinancialDate { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Null means no override, so the default inclusion rule applies; true or false forces it.
        /// </summary>
        public bool? IncludeInDbOverride { get; set; }

        public bool? IncludeInRevenueOverride { get; set; }

        public bool IsAccountingGenerated { get; set; }

        /// <summary>
        /// Defines if <see cref="FinancialDate"/> is supported.
        /// </summary>
        public bool IsFinancialDateSupported { get; set; }

        /// <summary>
        /// Is true when the purchase price of stocked product instance(s) is supposed to be traced by the consumer rather than inside the
        /// stock module
        /// </summary>
        public bool IsInstancePurchase { get; set; }

        public StockEntryKind Kind { get; set; }

        public decimal MarkupPercentage { get; set; }

        public decimal NetSalesPrice { get; set; }

        public int? OperatorId { get; set; }

        public int OrganizationalUnitId { get; set; }

        /// <summary>
        /// Operator identifier which is used to track who made operation on stock entry.
        /// </summary>
        public int? OriginalOperatorId { get; set; }

        public Product Product { get; set; } = default!;

        public int ProductId { get; set; }

        public ProductInstance? ProductInstance { get; set; }

        public int? ProductInstanceId { get; set; }

        public ProductLocation ProductLocation { get; set; } = default!;

        public int ProductLocationId { get; set; }

        public ProductVariant ProductVariant { get; set; } = default!;

        public int? ProductVariantId { get; set; }

        public decimal ReservedCount { get; set; }

        public decimal SalesAmount { get; set; }

        public decimal SalesAmountBeforeDiscount { get; set; }

        public decimal SalesPrice { get; set; }

        public decimal? SalesPriceVatRate { get; set; }

        /// <summary>
        /// Points to the entry this one settles; when it is set, SettledEntryId is expected to
        /// carry the same id.
        /// </summary>
        public StockEntry? SettledEntry { get; set; }

        public int? SettledEntryId { get; set; }

        /// <summary>
        /// The organizational unit bought from
        /// </summary>
        public int? SourceOrganizationalUnitId { get; set; }

        public DateTimeOffset StockDate { get; set; }

        public StockDraft? StockDraft { get; set; }

        /// <summary>
        /// The stock draft entry from which the entry was created.
        /// </summary>
        public StockDraftEntry? StockDraftEntry { get; set; }

        public int? StockDraftEntryId { get; set; }

        public StockProductInstanceDraft? StockProductInstanceDraft { get; set; }

        public int? SupplierActorId { get; set; }

        /// <summary>
        /// Differs from CreatedAt after an entry is changed, for example when its cost price is
        /// adjusted.
        /// </summary>
        public DateTimeOffset UpdatedAt { get; set; }
    }
}
