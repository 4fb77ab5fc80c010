using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Inventory.Web.ServiceClients
{
    [DebuggerDisplay($"StockDraftEntry Id={{{nameof(Id)}}}")]
    public class StockDraftEntry
    {
        /// <summary>
        /// Instance drafts start as an empty list so an entry with no instances can be added to
        /// without a null check.
        /// </summary>
        public StockDraftEntry()
        {
            ProductInstanceDrafts = new List<StockProductInstanceDraft>();
        }

        public StockAppendix? Appendix { get; set; }

        public StockBookingOperation BookingOperation { get; set; }

        public decimal CostPrice { get; set; }

        public decimal CostPriceInCurrency { get; set; }

        /// <summary>
        /// Normally matches the number of instance drafts, one per counted unit; three counted
        /// units means three instance drafts unless validation is skipped.
        /// </summary>
        public decimal Count { get; set; }

        public bool CountWasNotConfirmed { get; set; }

        public DateTimeOffset CreatedAt { get; set; }

        public int CreatedBy { get; set; }

        public ExternalStockEntryReference? CreditNoteExternalReference { get; set; }

        /// <summary>
        /// Prices come in pairs, a base value and an in-currency value; the currency here says
        /// which currency the InCurrency fields use.
        /// </summary>
        public CurrencyInfo Currency { get; set; } = default!;

        public int? CustomerActorId { get; set; }

        public string? Description { get; set; }

        public ExternalStockEntryReference? ExternalReference { get; set; }

        public DateTimeOffset? FinancialDate { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// The initial prices are nullable and kept apart from the current prices, so null means no
        /// initial value was recorded.
        /// </summary>
        public decimal? InitialCostPrice { get; set; }

        public decimal? InitialSalesPrice { get; set; }

        public SalesPriceType? InitialSalesPriceType { get; set; }

        public int? InitialSalesPriceTypeId { get; set; }

        public bool IsBooked { get; set; }

        /// <summary>
        /// If this <see cref="StockDraftEntry"/> is immutable, some properties, such as the <see cref="ProductInstanceDrafts"/> and thus the overall
        /// count in the <see cref="StockDraft"/>, can not be changed. Some other properties, such as the description, can be changed.
        /// </summary>
        public bool IsImmutable { get; set; }

        public int OrganizationalUnitId { get; set; }

        public Product Product { get; set; } = default!;

        /// <summary>
        /// The instance drafts belonging to this entry draft. One instance draft for each count in <see cref="Count"/> is expected.
        /// </summary>
        public List<StockProductInstanceDraft> ProductInstanceDrafts { get; set; }

        public ProductLocation ProductLocation { get; set; } = default!;

        public int ProductLocationId { get; set; }

        public ProductVariant ProductVariant { get; set; } = default!;

        public decimal SalesPrice { get; set; }

        public decimal SalesPriceInCurrency { get; set; }

        public SalesPriceType? SalesPriceType { get; set; }

        public int? SalesPriceTypeId { get; set; }

        public decimal? SalesPriceVatRate { get; set; }

        /// <summary>
        /// When this value is true, the validation rule causing the <see cref="Count"/> to be consistent with
        /// the count of <see cref="ProductInstanceDrafts"/> is not enforced
        /// </summary>
        public bool SkipProductInstanceDraftValidation { get; set; }

        public StockDraftEntrySource Source { get; set; } = default!;

        public DateTimeOffset StockDate { get; set; }

        public StockDraft StockDraft { get; set; } = default!;

        public StockTransferEntryToStockDraftEntryReference? StockTransferEntryReference { get; set; }

        public int? SupplierActorId { get; set; }

        /// <summary>
        /// Typically, a stock entry will cause accounting entries to be generated when booked.
        /// The <see cref="SuppressAccountingGeneration"/> will remove this behavior.
        /// </summary>
        public bool SuppressAccountingGeneration { get; set; }
    }
}
