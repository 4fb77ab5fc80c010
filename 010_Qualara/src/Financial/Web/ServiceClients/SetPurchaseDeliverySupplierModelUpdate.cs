/*
 * Updates the supplier data of a purchase delivery: actor, address, email, other payer and phone,
 * each an Optional around a nullable value. Actor here is an ActorDescriptor, whereas the purchase
 * invoice variant uses SupplierDescriptor.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetPurchaseDeliverySupplierModelUpdate : IModelUpdateContract<PurchaseDelivery>
{
    public Optional<ActorDescriptor?> Actor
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
    public Optional<ActorDescriptor?> OtherPayer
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
