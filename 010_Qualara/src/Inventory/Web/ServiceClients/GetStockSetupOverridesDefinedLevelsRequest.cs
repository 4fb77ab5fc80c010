using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns all defined level for stock setup overrides
    /// </summary>
    public class GetStockSetupOverridesDefinedLevelsRequest : IRequest
    {
    }
}
