/*
 * Asks for an average availability cost price of a product at a required StockDate; ProductId and
 * OrganizationalUnitId are also required, while InstanceId and VariantId are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetProductAvgAvailabilityCostPriceRequest : IRequest
    {
        public Optional<int> InstanceId { get; set; }

        public required int OrganizationalUnitId { get; set; }

        public required int ProductId { get; set; }

        public required System.DateTimeOffset StockDate { get; set; }

        public Optional<int> VariantId { get; set; }
    }
}
