/*
 * Partial update of a purchase invoice attachment's title and attachment type; the type id wraps
 * int?, so it may be set to null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseInvoiceAttachmentModelUpdate : IModelUpdateContract<PurchaseInvoiceAttachment>
{
    public Optional<int?> AttachmentTypeId { get; set; }
    public Optional<string> Title { get; set; }
}
