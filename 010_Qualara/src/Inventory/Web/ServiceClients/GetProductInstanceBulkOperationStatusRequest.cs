/*
 * Request for the status of one product instance bulk operation by its ID.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductInstanceBulkOperationStatusRequest: IRequest
    {
        public required int OperationId { get; set; }
    }
}
