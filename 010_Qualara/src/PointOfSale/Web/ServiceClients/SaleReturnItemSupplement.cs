/*
 * A supplement attached to a returned line, linked by SaleReturnItemId. Its members are the same
 * as SaleSupplementBase plus OwnerId and SaleReturnItemId. It does not inherit from that class, so
 * values are copied member by member.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleReturnItemSupplement Id={Id}")]
    public class SaleReturnItemSupplement {
        public decimal? CostPrice { get; set; }
        /// <summary>
        /// Default, max and min quantities are plain ints. Nothing here checks that MinQuantity is
        /// at most DefaultQuantity, or that DefaultQuantity is at most MaxQuantity.
        /// </summary>
        public int DefaultQuantity { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public int MaxQuantity { get; set; }
        public int MinQuantity { get; set; }
        /// <summary>
        /// OrderInSet and OrderOfSet are two separate ordering keys and are not checked against
        /// each other.
        /// </summary>
        public int OrderInSet { get; set; }
        public int OrderOfSet { get; set; }
        public int OwnerId { get; set; }
        public decimal Price { get; set; }
        public string ProductIdentifier { get; set; }
        public ProductKind ProductKind { get; set; }
        public int Quantity { get; set; }
        public int SaleReturnItemId { get; set; }
        public StockItemReference StockItem { get; set; }
        /// <summary>
        /// This is nullable, so a supplement can exist without this id being set.
        /// </summary>
        public int? SupplementId { get; set; }
        public SaleSupplementKind SupplementKind { get; set; }
    }
}
