/*
 * The claim details of a returned line: a flag, an optional inventory claim id and free reason
 * text.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleReturnItemClaimData {
        /// <summary>
        /// IsClaim and this id are set independently, and nothing here keeps them consistent.
        /// </summary>
        public int? InventoryClaimId { get; set; }
        public bool IsClaim { get; set; }
        public string ReasonText { get; set; }
    }
}
