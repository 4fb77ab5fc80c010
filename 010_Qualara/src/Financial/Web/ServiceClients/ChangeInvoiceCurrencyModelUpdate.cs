using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Data;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeInvoiceCurrencyModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    public required CurrencyInfo Currency { get; set; }
}
