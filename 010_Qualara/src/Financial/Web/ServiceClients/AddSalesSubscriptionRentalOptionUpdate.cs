/*
 * SalesSubscription update naming an instance by id and display name, both required, with an
 * Optional Order.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddSalesSubscriptionRentalOptionUpdate : IModelUpdateContract<SalesSubscription>
    {
        public required string InstanceDisplayName { get; set; }
        public required int InstanceId { get; set; }
        public Optional<int> Order { get; set; }
    }
}
