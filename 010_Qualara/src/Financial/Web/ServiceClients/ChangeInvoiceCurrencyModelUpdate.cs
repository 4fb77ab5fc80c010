/*
 * Invoice update whose only field, the currency, must be set at initialization.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeInvoiceCurrencyModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required CurrencyInfo Currency { get; set; }
}
