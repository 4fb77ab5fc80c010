/*
 * Holds the required ProductId whose merge operations are requested.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductMergeOperationsRequest : IRequest
    {
        public required int ProductId { get; set; }
    }
}
