/*
 * Fetches the status of the product bulk operation with the required OperationId.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductBulkOperationStatusRequest : IRequest
    {
        public required int OperationId { get; set; }
    }
}
