using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Gets the StockOrganizationalUnitId for a OrganizationalUnit ID
    /// </summary>
    public class GetStockOrganizationalUnitIdRequest : IRequest
    {
        /// <summary>
        /// Optional, so the request may be sent without naming an organizational unit.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
