/*
 * Sets the other payer EAN of an invoice; the string is required and not nullable.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetInvoiceOtherPayerEanModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required string Ean
    {
        get;
        set;
    }
}
