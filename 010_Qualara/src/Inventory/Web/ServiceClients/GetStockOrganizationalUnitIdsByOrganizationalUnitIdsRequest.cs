using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Returns all IDs of StockOrganizationalUnits including all StockOrganizationalUnits with organizationalUnitId or ParentOrganizationalUnitId in OrganizationalUnitIds
	/// </summary>
    public class GetStockOrganizationalUnitIdsByOrganizationalUnitIdsRequest : IRequest
	{
        /// <summary>
        /// Matches on either the unit's own ID or its ParentOrganizationalUnitId, so the result can
        /// hold more IDs than were sent.
        /// </summary>
        public required System.Collections.Generic.IList<int> OrganizationalUnitIds { get; set; }
	}
}
