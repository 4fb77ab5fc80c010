/*
 * Updates a dispatch's customer data: actor, address, email and phone. Each is an Optional around
 * a nullable value, so each field can be carried as a value, carried as null, or left unset on its
 * own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetDispatchCustomerDataModelUpdate : IModelUpdateContract<Dispatch>
{
    public Optional<SalesActorDescriptor?> Actor
    {
        get;
        set;
    }
    public Optional<AddressDescriptor?> Address
    {
        get;
        set;
    }

    public Optional<string?> Email
    {
        get;
        set;
    }
    public Optional<string?> Phone
    {
        get;
        set;
    }
}
