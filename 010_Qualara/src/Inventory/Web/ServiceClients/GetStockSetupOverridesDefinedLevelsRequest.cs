using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Message.ModelGeneration;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Requests.PropertyValidation;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns all defined level for stock setup overrides
    /// </summary>
    public class GetStockSetupOverridesDefinedLevelsRequest : IRequest
    {
    }
}
