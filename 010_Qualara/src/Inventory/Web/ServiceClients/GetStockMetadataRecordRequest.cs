using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Gets one StockMetadataRecord by id
    /// </summary>
    public class GetStockMetadataRecordRequest : IRequest
    {
        /// <summary>
        /// Required ID of the single StockMetadataRecord to fetch.
        /// </summary>
        public required int Id { get; set; }
    }
}
