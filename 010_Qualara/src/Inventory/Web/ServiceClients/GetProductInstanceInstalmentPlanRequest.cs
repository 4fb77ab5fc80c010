/*
 * Request for one product instance instalment plan by Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceInstalmentPlanRequest: IRequest
    {
        public required int Id { get; set; }
    }
}
