/*
 * Looks up one customer actor by identifier through the actor API client and caches it on first
 * success. The constructor resolves the client from the container, stores the identifier and reads
 * the optional ForwardToCustomerAccountNumber parameter. Reading Customer triggers the lookup.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Linq;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class CustomerProvider
    {
        private readonly IActorApiServiceClient _actorsClient;
        private Actor _customer;

        public string CustomerIdentifier { get; set; }
        public int? CustomerAccountNumber { get; set; }
        public Actor Customer => GetCustomer();

        public CustomerProvider(IAppContainer appContainer, StepSettings settings, string customerIdentifier)
        {
            _actorsClient = ((IQualaraAppContainer)appContainer).Resolve<ActorApiServiceClient>();
            CustomerIdentifier = customerIdentifier;
            CustomerAccountNumber = settings.GetIntParameterValueOrNull("ForwardToCustomerAccountNumber");
        }

        private Actor GetCustomer()
        {
            // Only a found actor is cached, so while the lookup finds nothing, each read of
            // Customer calls the API again.
            if (_customer != null) return _customer;

            var response = Common.ActorIdentifiers.GetActorsByIdentifiersCompat(_actorsClient, new GetActorsByIdentifiersRequest
            {
                Identifiers = [CustomerIdentifier],
                PropertiesToLoad = ActorProperties.FieldSet | ActorProperties.Emails | ActorProperties.Addresses | ActorProperties.PaymentInfo,
                RoleSystemName = "Customer",
            }).UnwrapValue();

            // Only successful per-identifier results are kept; ToDictionary throws if two
            // successes share a key, and an unmatched identifier leaves the result null.
            if (response
                .Where(res => res.IsSuccess())
                .ToDictionary(res => res.Key, res => res.UnwrapValue())
                .TryGetValue(CustomerIdentifier, out var actor))
            {
                _customer = actor;
            }
            return _customer;
        }
    }
}
