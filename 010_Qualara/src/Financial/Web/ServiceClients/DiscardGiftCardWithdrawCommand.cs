/*
 * Request to discard one withdrawal from a gift card; both ids must be set, and the result is a
 * bare outcome code.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardGiftCardWithdrawCommand : ICommandWithResult<DiscardGiftCardWithdrawResultCode>
{
    public required int GiftCardId { get; set; }
    public required int GiftCardWithdrawId { get; set; }
}
