using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Message.ModelGeneration;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Requests.PropertyValidation;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns the current stock setup
    /// </summary>
    public class GetStockSetupRequest : IRequest
    {
    }
}
