/*
 * One source item grouped under a returned line. It is tied to that line by SaleReturnItemId and
 * to stock by StockItem and Location, and carries its own price, quantity and product kind.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleReturnItemGroupingSource Id={Id}")]
    public class SaleReturnItemGroupingSource {
        /// <summary>
        /// CostPrice is nullable while Price is not, so an unknown cost can be kept apart from a
        /// zero cost.
        /// </summary>
        public decimal? CostPrice { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsPrintNeeded { get; set; }
        public SaleItemStockLocation Location { get; set; }
        public int OwnerId { get; set; }
        public decimal Price { get; set; }
        public string ProductIdentifier { get; set; }
        public ProductKind ProductKind { get; set; }
        /// <summary>
        /// Quantity is a decimal here, while supplements use int.
        /// </summary>
        public decimal Quantity { get; set; }
        public int SaleReturnItemId { get; set; }
        public StockItemReference StockItem { get; set; }
    }
}
