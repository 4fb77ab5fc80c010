/*
 * Request to delete a sales subscription attachment by id, as a plain ICommand.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteSalesSubscriptionAttachmentCommand : ICommand
{
    public required int AttachmentId { get; set; }
}
