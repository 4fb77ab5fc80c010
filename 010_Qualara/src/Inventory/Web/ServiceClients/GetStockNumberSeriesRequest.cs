using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns a requested number series
    /// </summary>
    public class GetStockNumberSeriesRequest : IRequest
    {
        /// <summary>
        /// Required ID of the number series to return.
        /// </summary>
        public required int Id { get; set; }
    }
}
