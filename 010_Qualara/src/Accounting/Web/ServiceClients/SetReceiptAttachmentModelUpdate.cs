/*
 * Model update on a Receipt that carries the required attachment to set.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class SetReceiptAttachmentModelUpdate
    : IModelUpdateContract<Receipt>
{
    public required ReceiptAttachment Attachment { get; set; }
}
