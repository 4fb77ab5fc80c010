/*
 * A returned sale line held as plain settable properties, with no logic of its own. It carries the
 * return's own amount, price, discount and quantity, a link back to the SaleItem it came from, and
 * nested objects for claim, conversion, financial, inventory, location and related-item data.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    /// <summary>
    /// The debugger shows each instance by Id alone, so items that still hold the default Id look
    /// the same in a watch window.
    /// </summary>
    [DebuggerDisplay("SaleReturnItem Id={Id}")]
    public class SaleReturnItem {
        public decimal Amount { get; set; }
        public SaleReturnItemClaimData ClaimData { get; set; }
        public SaleItemConvertSource ConvertSource { get; set; }
        public decimal DiscountAmount { get; set; }
        public ExchangeLabel ExchangeLabel { get; set; }
        public SaleItemFinancialData FinancialData { get; set; }
        public int Id { get; set; }
        public SaleItemInventoryData InventoryData { get; set; }
        public bool IsProductInstancePurchase { get; set; }
        public SaleItemStockLocation Location { get; set; }
        public SaleItem OriginalSaleItem { get; set; }
        /// <summary>
        /// This is nullable, unlike Price and Amount, so a net price that was never calculated
        /// stays distinct from a price of zero.
        /// </summary>
        public decimal? OriginalSaleItemCalculatedNetPrice { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public PosRelatedItemData RelatedItemData { get; set; }
        public Guid Uuid { get; set; }
    }
}
