/*
 * Requests entry info for one non-stock entry by its required id, with an Optional
 * InventoryEntryInfoProperties value attached.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetNonStockInventoryEntryInfoRequest : IRequest
    {
        public required int NonStockEntryId { get; set; }

        public Optional<InventoryEntryInfoProperties> PropertiesToLoad { get; set; }
    }
}
