/*
 * Changes a purchase invoice's currency; Currency is required, so no initializer can omit it.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseInvoiceCurrencyModelUpdate : IModelUpdateContract<PurchaseInvoice>
{
    public required CurrencyInfo Currency { get; set; }
}
