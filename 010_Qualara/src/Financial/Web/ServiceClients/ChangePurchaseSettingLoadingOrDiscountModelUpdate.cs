/*
 * Partial update of a purchase loading or discount setting, picked out by the required Kind.
 * Unlike the purchase entity variants, it has no Amount, only caption, VAT and discount flags.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseSettingLoadingOrDiscountModelUpdate : IModelUpdateContract<PurchaseSettingLoadingOrDiscount>
{
    public Optional<string> Caption { get; set; }
    public Optional<bool> HasVat { get; set; }
    public Optional<bool> IsDiscount { get; set; }

    public required PurchaseSettingLoadingOrDiscountKind Kind { get; set; }
}
