/*
 * Request that carries a required list of InventoryLine values, which the object initializer must
 * supply.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetGeneratedYamahaFileRequest : IRequest
    {
        public required IList<InventoryLine> InventoryLines { get; set; }
    }
}
