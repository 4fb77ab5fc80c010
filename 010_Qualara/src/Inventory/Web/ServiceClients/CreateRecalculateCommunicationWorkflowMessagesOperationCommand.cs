/*
 * Requests a bulk operation that recalculates communication workflow messages for the product
 * instances Filter matches; it returns no result, and ExpectedCount is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateRecalculateCommunicationWorkflowMessagesOperationCommand : ICommand
    {
        public Optional<int> ExpectedCount { get; set; }
        public required BulkOperationFilter<ProductInstanceFilter> Filter { get; set; }
    }
}
