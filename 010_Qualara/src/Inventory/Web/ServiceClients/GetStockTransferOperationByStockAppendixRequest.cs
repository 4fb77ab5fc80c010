using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a transfer operation by provideng the appendx
    /// </summary>
    public class GetStockTransferOperationByStockAppendixRequest : IRequest
    {
        /// <summary>
        /// The ID of the stock appendix.
        /// </summary>
        public required int StockAppendixId { get; set; }
    }
}
