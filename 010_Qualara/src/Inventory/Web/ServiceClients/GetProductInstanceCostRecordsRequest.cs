/*
 * Request for the cost records of one product instance by Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceCostRecordsRequest: IRequest
    {
        public required int Id { get; set; }
    }
}
