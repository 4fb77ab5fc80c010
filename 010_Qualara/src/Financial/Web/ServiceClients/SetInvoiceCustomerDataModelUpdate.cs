/*
 * Updates the customer side of an invoice through InvoiceModificationContext: address, a customer
 * descriptor, EAN, email, first and last name, organization identifier and name, and phone. Every
 * member is an Optional around a nullable value, so an update can carry any subset of them and can
 * carry null as a value. The name fields are plain strings beside the descriptor, and nothing here
 * keeps them consistent with it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Provides mapping for sales initiation data set by a CRM system or whatever.")]
public class SetInvoiceCustomerDataModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public Optional<AddressDescriptor?> Address
    {
        get;
        set;
    }
    [Description("""
    This property expresses that this DisplayName is not a user input but a reference to an existing customer (database entity) with that name.
    """)]
    public Optional<SalesActorDescriptor?> CustomerDescriptor
    {
        get;
        set;
    }
    public Optional<string?> Ean
    {
        get;
        set;
    }
    public Optional<string?> Email
    {
        get;
        set;
    }
    public Optional<string?> FirstName
    {
        get;
        set;
    }
    public Optional<string?> LastName
    {
        get;
        set;
    }
    public Optional<string?> OrganizationIdentifier
    {
        get;
        set;
    }
    public Optional<string?> OrganizationName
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
