/*
 * SalesSubscription update whose display name, inventory item source and decimal quantity are
 * required; Order is wrapped in Optional and may be left out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSalesSubscriptionItemUpdate : IModelUpdateContract<SalesSubscription>
    {
        public required string DisplayName { get; set; }
        public required InventoryItemSource InventoryItem { get; set; }
        public Optional<int> Order { get; set; }
        public required decimal Quantity { get; set; }
    }
}
