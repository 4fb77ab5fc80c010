/*
 * Update contract for a gift card type, carrying only the flag that allows multiple withdrawals.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeGiftCardTypeModelUpdate : IModelUpdateContract<GiftCardType>
{
    public Optional<bool> IsMultipleWithdrawsAllowed { get; set; }
}
