using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Paged result with stock transfer operations and an optional overall number of stock transfer entries.
    /// </summary>
    public class GetStockTransferOperationPagedResult : IPageResult<StockTransferOperation>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetStockTransferOperationPagedResult"/> class.
        /// </summary>
        public GetStockTransferOperationPagedResult()
        {
            // Starts empty so an empty page is an empty list, not null. OverallEntryCount stays
            // null unless the request set IncludeOverallEntryCount.
            Entries = [];
        }

        /// <summary>
        /// All fetched stock transfer operations.
        /// </summary>
        public System.Collections.Generic.IList<StockTransferOperation> Entries { get; set; }

        /// <summary>
        /// The overall number of stock transfer operations.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
