/*
 * CustomerSubscription update naming an instance by id and display name, both required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddCustomerSubscriptionInstanceUpdate : IModelUpdateContract<CustomerSubscription>
    {
        public required string InstanceDisplayName { get; set; }
        public required int InstanceId { get; set; }
    }
}
