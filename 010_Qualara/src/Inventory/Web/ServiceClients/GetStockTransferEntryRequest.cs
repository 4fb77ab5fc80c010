using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a stock transfer entry by its ID.
    /// </summary>
    public class GetStockTransferEntryRequest : IRequest
    {
        /// <summary>
        /// The ID of the requested stock transfer entry.
        /// </summary>
        public required int Id { get; set; }
    }
}
