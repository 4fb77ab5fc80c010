/*
 * The shared shape of a sale supplement: price, cost, quantity limits, ordering, product and stock
 * links. It matches SaleReturnItemSupplement without OwnerId and SaleReturnItemId.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleSupplementBase Id={Id}")]
    public class SaleSupplementBase {
        public decimal? CostPrice { get; set; }
        public int DefaultQuantity { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Min, max and default quantity are not checked against each other or against Quantity
        /// here.
        /// </summary>
        public int MaxQuantity { get; set; }
        public int MinQuantity { get; set; }
        public int OrderInSet { get; set; }
        public int OrderOfSet { get; set; }
        public decimal Price { get; set; }
        public string ProductIdentifier { get; set; }
        public ProductKind ProductKind { get; set; }
        public int Quantity { get; set; }
        public StockItemReference StockItem { get; set; }
        public int? SupplementId { get; set; }
        public SaleSupplementKind SupplementKind { get; set; }
    }
}
