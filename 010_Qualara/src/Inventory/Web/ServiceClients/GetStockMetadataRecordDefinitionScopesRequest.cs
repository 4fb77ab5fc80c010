using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Gets all StockMetadataRecordDefinitionScopes which ar configured for a list of organizational units
    /// </summary>
    public class GetStockMetadataRecordDefinitionScopesRequest : IRequest
    {
        /// <summary>
        /// Required list of organizational unit IDs; each ID may match a different configured
        /// scope.
        /// </summary>
        public required System.Collections.Generic.IList<int> OrganizationalUnitIds { get; set; }
    }
}
