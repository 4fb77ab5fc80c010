using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns the ids of stock transfer operations which refer to transfer draft entries
    /// </summary>
    public class GetStockTransferOperationIdsByStockDraftEntriesRequest : IRequest
    {
        /// <summary>
        /// The IDs of the stock draft entries.
        /// </summary>
        public required System.Collections.Generic.IList<int> StockDraftEntryIds { get; set; }
    }
}
