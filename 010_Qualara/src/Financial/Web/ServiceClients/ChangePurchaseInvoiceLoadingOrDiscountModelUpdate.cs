/*
 * Partial update of a purchase loading or discount line, picked out by the required Kind. It is
 * declared as an update of both IPurchaseEntity and PurchaseInvoice.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseInvoiceLoadingOrDiscountModelUpdate :
    IModelUpdateContract<IPurchaseEntity>,
    IModelUpdateContract<PurchaseInvoice>
{
    public Optional<decimal> Amount { get; set; }
    public Optional<string> Caption { get; set; }
    public Optional<bool> HasVat { get; set; }
    public Optional<bool> IsDiscount { get; set; }

    public required PurchaseLoadingOrDiscountKind Kind { get; set; }
}
