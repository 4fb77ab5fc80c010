/*
 * Holds a sales price result: the chosen price and price type next to the ordinal price and type,
 * plus interval and size flags and a nullable recommended discounted price.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class InventoryItemSalesPriceInfo
    {
        public bool IsIntervalPriceOverriden { get; set; }
        public bool IsIntervalPriceSelected { get; set; }
        public bool IsRecommendedSalesPriceWithDiscountsTooBig { get; set; }
        /// <summary>
        /// Non-nullable prices read as zero when unset, so IsSuccess is the flag that marks a real
        /// result.
        /// </summary>
        public bool IsSuccess { get; set; }
        public decimal OrdinalSalesPrice { get; set; }
        public int? OrdinalSalesPriceTypeId { get; set; }
        public decimal? RecommendedSalesPriceWithDiscounts { get; set; }
        public decimal SalesPrice { get; set; }
        public decimal? SalesPriceQuantity { get; set; }
        public int? SalesPriceTypeId { get; set; }
        public SuggestedNetPriceBehaviorKind? SuggestedNetPriceBehaviorKind { get; set; }
    }
}
