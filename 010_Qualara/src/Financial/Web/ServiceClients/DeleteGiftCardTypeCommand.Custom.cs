/*
 * Request to delete a gift card type by id, as a plain ICommand.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteGiftCardTypeCommand : ICommand
{
    public required int GiftCardTypeId { get; set; }
}
