/*
 * Updates the supplier data of a purchase invoice: actor, address, email, other payer and phone,
 * each Optional around a nullable value. Actor is a SupplierDescriptor, while OtherPayer stays an
 * ActorDescriptor.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

public class SetPurchaseInvoiceSupplierModelUpdate : IModelUpdateContract<PurchaseInvoice>
{
    public Optional<SupplierDescriptor?> Actor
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
