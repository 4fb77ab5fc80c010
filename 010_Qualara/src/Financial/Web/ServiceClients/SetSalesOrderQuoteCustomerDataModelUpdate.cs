/*
 * Counterpart of the sales order customer data update, typed to SalesOrderQuote. Actor, Address,
 * Email and Phone are each an Optional around a nullable value, so any subset may be assigned.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderQuoteCustomerDataModelUpdate : IModelUpdateContract<SalesOrderQuote>
    {
        public Optional<SalesActorDescriptor?> Actor { get; set; }
        public Optional<AddressDescriptor?> Address { get; set; }
        public Optional<string?> Email { get; set; }
        public Optional<string?> Phone { get; set; }
    }
}
