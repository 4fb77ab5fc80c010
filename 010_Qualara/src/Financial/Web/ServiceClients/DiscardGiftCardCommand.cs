/*
 * Request to discard one gift card by id, declaring DiscardGiftCardResult as the result it
 * expects.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class DiscardGiftCardCommand : ICommandWithResult<DiscardGiftCardResult>
{
    public required int GiftCardId { get; set; }
}
