/*
 * Command linking an incoming email message to a purchase invoice; both ids are required, CopyNote
 * and FirstAttachmentId optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class LinkIncomingEmailToPurchaseInvoiceCommand : ICommand
{
    public Optional<bool> CopyNote { get; set; }
    public Optional<int> FirstAttachmentId { get; set; }
    public required int IncomingEmailMessageId { get; set; }
    public required int PurchaseInvoiceId { get; set; }
}
