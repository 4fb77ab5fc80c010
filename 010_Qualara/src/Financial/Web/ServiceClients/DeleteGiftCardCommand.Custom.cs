/*
 * Request to delete a gift card by id, returning a DeleteGiftCardResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class DeleteGiftCardCommand : ICommandWithResult<DeleteGiftCardResultCode>
    {
        public required int GiftCardId { get; set; }
    }
}
