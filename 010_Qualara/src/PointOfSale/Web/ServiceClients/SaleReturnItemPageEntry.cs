/*
 * Bundles a returned line with the sale it belongs to, plus the original sale and original line it
 * reverses.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleReturnItemPageEntry {
        public Sale OriginalSale { get; set; }
        public SaleItem OriginalSaleItem { get; set; }
        public Sale Sale { get; set; }
        public SaleReturnItem SaleReturnItem { get; set; }
    }
}
