/*
 * Carries a flattened view of one product in a single object: identity and category details, cost
 * and sales prices, stock availability, ledger account numbers, phase-out data and many behaviour
 * flags. It holds no logic. Only BarCodes and SearchTags get initial values, so every other
 * reference-typed property, including the strings, Color, MainSupplier, PrimaryImage and
 * SalesPriceInfo, starts null. Stock availability and current sales price info are wrapped in
 * Optional, unlike the rest.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Color;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Media.Web.ServiceClients;
using System;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class ProductInfo
    {
        /// <summary>
        /// Cost price comes in three nullable forms: ActualCostPrice, CostPrice and
        /// DefaultCostPrice. They sit beside the flags IsDefaultCostPriceApplicable,
        /// ShouldUseDefaultCostPrice and ShouldAutoUpdateCostPrice. ActualCostPrice and
        /// ShouldAutoUpdateCostPrice share names with ProductCostPriceCalculationContext.
        /// </summary>
        public decimal? ActualCostPrice { get; set; }
        public int? ActualInstanceTemplateId { get; set; }
        public int? ActualVariantTemplateId { get; set; }
        public bool AddAsIndividualItemToBasket { get; set; }
        /// <summary>
        /// The account numbers mirror ProductCategoryProps with the same int and int? split, but
        /// ServiceAdditionAccountNumber has no counterpart here. The non-nullable ones read 0 when
        /// unset.
        /// </summary>
        public int AdditionStockAccountNumber { get; set; }
        public bool AllowCustomDisplayName { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new instance can be enumerated or added to at once. A
        /// setter can still replace it with null.
        /// </summary>
        public List<ProductBarCodeInfo> BarCodes { get; set; } = new List<ProductBarCodeInfo>();
        public bool CannotBeBooked { get; set; }
        public string CategoryDisplayName { get; set; }
        public int CategoryId { get; set; }
        public string CategoryIdentifier { get; set; }
        /// <summary>
        /// Kept apart from the product's own SellingAmountToPoint further down; both are nullable.
        /// </summary>
        public int? CategorySellingAmountToPoint { get; set; }
        public Color Color { get; set; }
        public int CostOfSalesAccountNumber { get; set; }
        public decimal? CostPrice { get; set; }
        public Optional<CurrentSalesPriceInfo> CurrentSalesPriceInfo { get; set; }
        public decimal? DefaultCostPrice { get; set; }
        public int? DefaultWorkflowTypeId { get; set; }
        public int? DeliveryPacketSize { get; set; }
        public int? DeprecationAccountNumber { get; set; }
        public int DiscountAccountNumber { get; set; }
        public int? DiscountAccountWithoutVatNumber { get; set; }
        public string DisplayName { get; set; }
        public bool ForceAccountSelection { get; set; }
        public bool ForcePrintCompositionSheetOnSaleComplete { get; set; }
        public string GlobalTradeItemNumber { get; set; }
        public bool HasSaleInformation { get; set; }
        public int Id { get; set; }
        public InstanceRequirementOnPurchaseKind InstanceRequirementOnPurchase { get; set; }
        public bool IsAddProductInstanceAsBaseProductToStockAllowed { get; set; }
        public bool IsAutoBookStockAllowed { get; set; }
        public bool IsCustomerNeeded { get; set; }
        public bool IsDefaultCostPriceApplicable { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsFinancialAccountChangeAllowed { get; set; }
        public bool IsFractionalQuantityAllowed { get; set; }
        public bool IsInstanceRequired { get; set; }
        public bool IsIntervalSalesPriceSelected { get; set; }
        public bool IsPriceChangeAllowed { get; set; }
        public bool IsProductVariantsSupported { get; set; }
        public bool IsPurchasedWithoutVatByDefault { get; set; }
        public bool IsShadow { get; set; }
        public bool IsSoldWithoutVatByDefault { get; set; }
        public Optional<bool> IsStockAvailable { get; set; }
        public Optional<bool> IsStockAvailableInOtherOrganizationalUnits { get; set; }
        public bool IsUserDefinedPriceAllowed { get; set; }
        public bool IsVariantsAvaliable { get; set; }
        /// <summary>
        /// LastUpdatedAt and UpdatedAt are two separate non-nullable timestamps, and each reads
        /// default(DateTimeOffset) when unset.
        /// </summary>
        public DateTimeOffset LastUpdatedAt { get; set; }
        public ProductSupplier MainSupplier { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int? OverpriceRegulationAccountNumber { get; set; }
        /// <summary>
        /// PhasedOutAt and PhasedOutReplaceProductId are nullable, and nothing here requires them
        /// to be set when PhasedOut is true.
        /// </summary>
        public bool PhasedOut { get; set; }
        public DateTimeOffset? PhasedOutAt { get; set; }
        public int? PhasedOutReplaceProductId { get; set; }
        public decimal? PredefinedProfitPercent { get; set; }
        public MediaItemReference PrimaryImage { get; set; }
        public string ProductIdentifier { get; set; }
        public int? RentAccountNumber { get; set; }
        public int SalesAccountNumber { get; set; }
        public int SalesAccountWithoutVatNumber { get; set; }
        /// <summary>
        /// SalesPrice and SalesPriceOrdinal read 0 when unset, while SalesPriceQuantity is
        /// nullable.
        /// </summary>
        public decimal SalesPrice { get; set; }
        public InventoryItemSalesPriceInfo SalesPriceInfo { get; set; }
        public decimal SalesPriceOrdinal { get; set; }
        public decimal? SalesPriceQuantity { get; set; }
        public string SearchIdentifier { get; set; }
        public IList<SearchTagInfo> SearchTags { get; set; } = new List<SearchTagInfo>();
        public int? SellingAmountToPoint { get; set; }
        public int? ServiceSalesAccountNumber { get; set; }
        public int? ServiceSalesAccountWithoutVatNumber { get; set; }
        public bool ShouldAutoUpdateCostPrice { get; set; }
        public bool ShouldBeBookedStandalone { get; set; }
        public bool ShouldBeExcludedFromDbDg { get; set; }
        public bool ShouldUseDefaultCostPrice { get; set; }
        public bool ShowProductPageOnAddToBasket { get; set; }
        public bool ShowSelectProductInstanceUiOnSale { get; set; }
        /// <summary>
        /// Separate from the Optional bool IsStockAvailable; nothing here derives one from the
        /// other.
        /// </summary>
        public Optional<decimal> StockAvailableCount { get; set; }
        public Optional<decimal> StockAvailableInOtherOrganizationalUnitsCount { get; set; }
        public int? SubscriptionAccountNumber { get; set; }
        /// <summary>
        /// Spelled Subtraction here but Substraction in ProductCategoryProps. A copy by property
        /// name would therefore not pair this account or its Used variant.
        /// </summary>
        public int SubtractionStockAccountNumber { get; set; }
        public decimal? SuggestedNetPrice { get; set; }
        public int? TemplateId { get; set; }
        /// <summary>
        /// The product kind is named Type here but Kind in ProductInfoLite and ProductDescriptor.
        /// </summary>
        public ProductKind Type { get; set; }
        public DateTimeOffset UpdatedAt { get; set; }
        public int? UsedAdditionStockAccountNumber { get; set; }
        public int? UsedCostOfSalesAccountNumber { get; set; }
        public int UsedSalesAccountNumber { get; set; }
        public int? UsedSubtractionStockAccountNumber { get; set; }
        public bool UseSupplements { get; set; }
        public bool WarnIfDeliveryPacketSizeIsNotMet { get; set; }
        public int? WorkflowForInstancesSoldTogetherId { get; set; }
    }
}
