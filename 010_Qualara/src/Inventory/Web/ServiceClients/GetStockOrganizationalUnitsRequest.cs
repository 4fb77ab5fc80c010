using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Returns all StockOrganizationalUnits depending on the ContextOrganizationalUnitId mapping
	/// </summary>
    public class GetStockOrganizationalUnitsRequest : IRequest
	{
        /// <summary>
        /// Optional context unit; the returned units depend on the mapping configured for it.
        /// </summary>
        public Optional<int> ContextOrganizationalUnitId { get; set; }
	}
}
