/*
 * Requests a bulk operation that sets SalesPrice on the product instances Filter matches, with no
 * result returned; Filter and SalesPrice are required, and ExpectedCount is Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.BulkOperations.Models;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateSettingProductInstanceSalesPriceBulkOperationCommand : ICommand
    {
        public Optional<int> ExpectedCount { get; set; }
        public required BulkOperationFilter<ProductInstanceFilter> Filter { get; set; }
        public required decimal SalesPrice { get; set; }
    }
}
