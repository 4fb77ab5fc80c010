/*
 * Changes a purchase order's currency; the required Currency must be set in every initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseOrderCurrencyModelUpdate : IModelUpdateContract<PurchaseOrder>
{
    public required CurrencyInfo Currency { get; set; }
}
