/*
 * Updates an invoice's contact details: EAN, email, organization identifier and phone. Each is an
 * Optional around a nullable string, so each can be sent or omitted independently.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetInvoiceContactInformationUpdate : IModelUpdateContract<InvoiceModificationContext>
{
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
    public Optional<string?> OrganizationIdentifier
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
