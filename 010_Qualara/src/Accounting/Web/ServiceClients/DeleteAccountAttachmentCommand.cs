/*
 * Command without a result that names the attachment to delete by id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteAccountAttachmentCommand : ICommand
{
    public required int AttachmentId { get; set; }
}
