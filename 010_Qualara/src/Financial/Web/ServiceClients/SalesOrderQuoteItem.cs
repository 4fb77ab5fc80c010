/*
 * Holds one line item of a sales order quote: quantity, price in base and item currency, discount
 * lists and amounts, VAT data, stock location, state and notes, plus flags for manual edits. A
 * using alias binds SuggestedNetPriceBehaviorKind to the Inventory type, which the property of the
 * same name uses. The three discount lists start empty in the constructor.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Inventory.Web.ServiceClients;
using SuggestedNetPriceBehaviorKind = Qualara.Inventory.Web.ServiceClients.SuggestedNetPriceBehaviorKind;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderQuoteItem Id={Id}")]
    public class SalesOrderQuoteItem
    {
        /// <summary>
        /// Amount, AmountBeforeDiscount, AmountWithoutVat, VatAmount and ManualDiscountAmount are
        /// stored values; no property here computes one from the others or from Price and Quantity.
        /// </summary>
        public decimal Amount { get; set; }

        public decimal AmountBeforeDiscount { get; set; }

        public decimal AmountWithoutVat { get; set; }

        public SalesItemCalculatedDiscount? CalculatedDiscount { get; set; }

        public string? CauseReference { get; set; }

        public SaleContraAccountSettings? ContraAccountSettings { get; set; }

        public ModificationInfo? CreatedInfo { get; set; }

        public IList<SalesItemDiscountReference> Discounts { get; set; }

        public IList<SalesItemExcludedAutomaticDiscount> ExcludedAutomaticDiscounts { get; set; }

        public SalesItemFinancialData? FinancialData { get; set; }

        public FixedPriceGroup? FixedPriceGroup { get; set; }

        public bool ForceSaleAsNew { get; set; }

        public bool HasUsedVat { get; set; }

        public int Id { get; set; }

        public IList<SalesItemIncludedManualDiscount> IncludedManualDiscounts { get; set; }

        public string? InitialSaleIdentifier { get; set; }

        public string? InternalNote { get; set; }

        public string? InternalNoteSource { get; set; }

        public SalesItemInventoryData? InventoryItemData { get; set; }

        /// <summary>
        /// IsCurrencyAmountPrimary is a flag beside Price and PriceInCurrency; this class does not
        /// convert between the two.
        /// </summary>
        public bool IsCurrencyAmountPrimary { get; set; }

        public bool IsExemptDefaultVat { get; set; }

        public bool IsExemptVat { get; set; }

        /// <summary>
        /// The manual-change flags are plain booleans that default to false; nothing here sets them
        /// when the related values change.
        /// </summary>
        public bool IsFinancialDataChangedManually { get; set; }

        public bool IsLocationChangedManually { get; set; }

        public bool IsPriceChangedManually { get; set; }

        public bool IsProductInstancePurchase { get; set; }

        /// <summary>
        /// ItemCurrency is required yet nullable: every initializer must name it, but may set it to
        /// null.
        /// </summary>
        public required CurrencyInfo? ItemCurrency { get; set; }

        public StockLocation? Location { get; set; }

        public decimal ManualDiscountAmount { get; set; }

        /// <summary>
        /// Order is an int that defaults to 0; this class does not keep it unique within a quote.
        /// </summary>
        public int Order { get; set; }

        public decimal? OverpriceAmount { get; set; }

        public decimal Price { get; set; }

        public decimal PriceInCurrency { get; set; }

        public string? PublicNote { get; set; }

        public string? PublicNoteSource { get; set; }

        public decimal Quantity { get; set; }

        public RelatedItemData? RelatedItem { get; set; }

        public SalesOrderQuote? SalesOrderQuote { get; set; }

        public int SalesOrderQuoteId { get; set; }

        public SalesOrderItemState? State { get; set; }

        public int? StateId { get; set; }

        public decimal? SuggestedNetPrice { get; set; }

        public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }

        public Guid Uuid { get; set; }

        public decimal VatAmount { get; set; }

        public SalesOrderQuoteItem()
        {
            Discounts = [];
            ExcludedAutomaticDiscounts = [];
            IncludedManualDiscounts = [];
        }
    }
}
