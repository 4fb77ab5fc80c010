using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Gets the StockMetadataRecordDefinitionScope which is configured for a organizational unit
    /// </summary>
    public class GetStockMetadataRecordDefinitionScopeRequest : IRequest
    {
        /// <summary>
        /// Both values are Optional, so either can be omitted; the doc comment names the
        /// organizational unit as the lookup key.
        /// </summary>
        public Optional<int> MetadataRecordId { get; set; }
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
