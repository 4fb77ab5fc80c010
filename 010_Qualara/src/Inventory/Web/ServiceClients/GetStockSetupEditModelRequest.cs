using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Returns the edit model of the current stock setup
    /// 
    /// if there is no stock setup defined yet, an edit model containing default values for the main setting is returned
    /// </summary>
    public class GetStockSetupEditModelRequest : IRequest
    {
    }
}
