/*
 * Changes one SalesSubscription item, selected by the required ItemId, with an Optional display
 * name, inventory item, order and quantity.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSalesSubscriptionItemUpdate : IModelUpdateContract<SalesSubscription>
    {
        public Optional<string> DisplayName { get; set; }

        public Optional<InventoryItemSource> InventoryItem { get; set; }

        public required int ItemId { get; set; }

        public Optional<int> Order { get; set; }

        public Optional<decimal> Quantity { get; set; }
    }
}
