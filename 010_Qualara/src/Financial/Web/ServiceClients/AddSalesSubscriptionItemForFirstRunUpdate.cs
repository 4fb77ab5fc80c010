/*
 * SalesSubscription update with the same four members as AddSalesSubscriptionItemUpdate; only
 * Order, which is wrapped in Optional, may be left out.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSalesSubscriptionItemForFirstRunUpdate : IModelUpdateContract<SalesSubscription>
    {
        public required string DisplayName { get; set; }
        public required InventoryItemSource InventoryItem { get; set; }
        public Optional<int> Order { get; set; }
        public required decimal Quantity { get; set; }
    }
}
