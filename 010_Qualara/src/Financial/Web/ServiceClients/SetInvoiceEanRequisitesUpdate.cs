/*
 * Updates the EAN and organization identifier for both the customer and another payer on an
 * invoice; all four are Optional around nullable strings, so each may be sent on its own.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetInvoiceEanRequisitesUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public Optional<string?> CustomerEan
    {
        get;
        set;
    }
    public Optional<string?> CustomerOrganizationIdentifier
    {
        get;
        set;
    }
    public Optional<string?> OtherPayerEan
    {
        get;
        set;
    }
    public Optional<string?> OtherPayerOrganizationIdentifier
    {
        get;
        set;
    }
}
