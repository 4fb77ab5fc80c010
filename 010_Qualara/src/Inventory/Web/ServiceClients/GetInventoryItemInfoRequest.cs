/*
 * Requests info for one inventory item by the required Id, optionally narrowed by organization
 * unit, product instance and product variant.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemInfoRequest : IRequest
    {
        public required int Id { get; set; }

        public Optional<int> OrganizationUnitId { get; set; }

        public Optional<int> ProductInstanceId { get; set; }

        public Optional<int> ProductVariantId { get; set; }
    }
}
