/*
 * Updates only the customer EAN of an invoice, as an Optional around a nullable string.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

public class SetInvoiceCustomerEanModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public Optional<string?> Ean
    {
        get;
        set;
    }
}
