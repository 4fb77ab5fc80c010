/*
 * One component of a bundle on a returned line. It links to its line through SaleReturnItemId and
 * to stock through StockItem.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients {
    [DebuggerDisplay("SaleReturnItemBundlePart Id={Id}")]
    public class SaleReturnItemBundlePart {
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsPrintNeeded { get; set; }
        public int OwnerId { get; set; }
        public string ProductIdentifier { get; set; }
        /// <summary>
        /// This is a decimal, so a part may count fractionally per unit of the bundle.
        /// </summary>
        public decimal QuantityPerUnit { get; set; }
        public int SaleReturnItemId { get; set; }
        public StockItemReference StockItem { get; set; }
    }
}
