/*
 * Requests a bulk delete of the product locations that Filter matches, with no result returned;
 * Filter must be set and ExpectedCount is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductLocationDeleteBulkOperationCommand : ICommand
    {
        public Optional<int> ExpectedCount { get; set; }
        public required BulkOperationFilter<ProductLocationFilter> Filter { get; set; }
    }
}
