/*
 * Update contract for an invoice attachment: title, attachment type id, and whether it is included
 * in email. The title and the type id may be null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeInvoiceAttachmentModelUpdate : IModelUpdateContract<InvoiceAttachment>
{
    public Optional<int?> AttachmentTypeId { get; set; }
    public Optional<bool> ShouldBeIncludedInEmail { get; set; }
    public Optional<string?> Title { get; set; }
}
