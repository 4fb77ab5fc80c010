/*
 * Holds the required OperationId of the product location bulk operation whose status is requested.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductLocationBulkOperationStatusRequest : IRequest
    {
        public required int OperationId { get; set; }
    }
}
