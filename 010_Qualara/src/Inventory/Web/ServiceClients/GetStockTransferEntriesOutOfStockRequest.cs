using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns all stock transfer draft entries from a specific stock transfer draft which have a booked quantity greater than stock
    /// in the source product location.
    /// </summary>
    public class GetStockTransferEntriesOutOfStockRequest : IRequest
    {
        /// <summary>
        /// The transfer draft ID.
        /// </summary>
        public required int DraftId { get; set; }
    }
}
