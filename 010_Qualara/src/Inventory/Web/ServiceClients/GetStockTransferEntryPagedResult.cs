using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Paged result with stock transfer entries and an optional overall number of stock transfer entries.
    /// </summary>
    public class GetStockTransferEntryPagedResult : IPageResult<StockTransferEntry>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetStockTransferEntryPagedResult"/> class.
        /// </summary>
        public GetStockTransferEntryPagedResult()
        {
            // Starts empty so consumers can iterate without a null check, even when no entry
            // matched.
            Entries = [];
        }

        /// <summary>
        /// All fetched stock transfer entries.
        /// </summary>
        public System.Collections.Generic.IList<StockTransferEntry> Entries { get; set; }

        /// <summary>
        /// The overall number of stock transfer entries.
        /// </summary>
        public int? OverallEntryCount { get; set; }
    }
}
