/*
 * Request for the descriptor of one product instance by Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceDescriptorRequest: IRequest
    {
        public required int Id { get; set; }
    }
}
