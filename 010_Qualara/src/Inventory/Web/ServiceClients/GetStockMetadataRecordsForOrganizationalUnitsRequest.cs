using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns all stock metadata which is available depending on a organizational units configuration
    /// </summary>
    public class GetStockMetadataRecordsForOrganizationalUnitsRequest : IRequest
    {
        /// <summary>
        /// Required list; the available metadata depends on the configuration of each listed
        /// organizational unit.
        /// </summary>
        public required System.Collections.Generic.IList<int> OrganizationalUnitIds { get; set; }
    }
}
