/*
 * Identifies one inventory item by product, variant and instance ids; all three are required, yet
 * InstanceId and VariantId are nullable, so they may be set to null.
 */
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryItemByIdRequest : IRequest
    {
        public required int? InstanceId { get; set; }

        public required int ProductId { get; set; }

        public required int? VariantId { get; set; }
    }
}
