/*
 * Model update for a SalesOrder's customer data. Actor, Address, Email and Phone are each an
 * Optional around a nullable value, so none must be set in the initializer and each can carry null
 * inside.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderCustomerDataModelUpdate : IModelUpdateContract<SalesOrder>
    {
        public Optional<SalesActorDescriptor?> Actor { get; set; }
        public Optional<AddressDescriptor?> Address { get; set; }
        public Optional<string?> Email { get; set; }
        public Optional<string?> Phone { get; set; }
    }
}
