using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Gets the stock setup override for a organizational unit. If there is stock setup override which is directly configured for this organizational unit
    /// this one is queried. if there is no such StockSetupOverride configured or the there is no organizational unit id configured the
    /// StockSetupOverride is queried which is configured for a parent organizational unit or the local default StockSetupOverride.
    /// </summary>
    public class GetStockSetupOverrideRequest : IRequest
    {
        /// <summary>
        /// Optional; when unset or with no direct override, the lookup falls back to a parent
        /// unit's override, then to the local default.
        /// </summary>
        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
