using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a stock transfer draft by its ID
    /// </summary>
    public class GetStockTransferDraftRequest : IRequest
    {
        /// <summary>
        /// The ID of the requested stock transfer draft.
        /// </summary>
        public required int Id { get; set; }
    }
}
