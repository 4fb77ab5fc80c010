/*
 * Requests a bulk operation that sets PriorityKind on the product locations that Filter matches
 * and returns no result; Filter and PriorityKind must be set, while ExpectedCount is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateProductLocationSetPriorityBulkOperationCommand : ICommand
    {
        public Optional<int> ExpectedCount { get; set; }
        public required BulkOperationFilter<ProductLocationFilter> Filter { get; set; }
        public required ProductLocationPriorityKind PriorityKind { get; set; }
    }
}
