/*
 * Requests a stock entry directly, with no draft or appendix, and is answered with an int. Count,
 * both prices, the product, location, organizational unit and StockDate are required. Customer,
 * supplier, instance, variant, description and financial date are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateStockEntryCommand : ICommandWithResult<int>
    {
        /// <summary>
        /// CostPrice and SalesPrice are required plain decimals here, whereas the draft entry types
        /// make them Optional.
        /// </summary>
        public required decimal CostPrice { get; set; }
        public required decimal Count { get; set; }
        public Optional<int> CustomerActorId { get; set; }
        public Optional<string> Description { get; set; }
        public Optional<System.DateTimeOffset> FinancialDate { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public required int ProductId { get; set; }
        public Optional<int> ProductInstanceId { get; set; }
        public required int ProductLocationId { get; set; }
        public Optional<int> ProductVariantId { get; set; }
        public required decimal SalesPrice { get; set; }
        public required System.DateTimeOffset StockDate { get; set; }
        public Optional<int> SupplierActorId { get; set; }
    }
}
