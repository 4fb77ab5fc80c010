/*
 * Command carrying the required id of the gift card whose discarding is undone.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UndoGiftCardDiscardingCommand : ICommand
    {
        public required int GiftCardId { get; set; }
    }
}
