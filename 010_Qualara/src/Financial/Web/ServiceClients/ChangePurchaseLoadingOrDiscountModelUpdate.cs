/*
 * Partial update of a loading or discount line on an IPurchaseEntity, picked out by the required
 * Kind. It has the same members as the invoice variant but only one target type.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseLoadingOrDiscountModelUpdate :
    IModelUpdateContract<IPurchaseEntity>
{
    public Optional<decimal> Amount { get; set; }
    public Optional<string> Caption { get; set; }
    public Optional<bool> HasVat { get; set; }
    public Optional<bool> IsDiscount { get; set; }

    public required PurchaseLoadingOrDiscountKind Kind { get; set; }
}
