/*
 * Partial update of a sales order attachment: title, a nullable attachment type id, and two flags
 * named for inclusion in emails and in invoice emails.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeSalesOrderAttachmentModelUpdate : IModelUpdateContract<SalesOrderAttachment>
{
    public Optional<int?> AttachmentTypeId { get; set; }

    public Optional<bool> ShouldBeIncludedInEmail { get; set; }

    public Optional<bool> ShouldBeIncludedInInvoiceEmail { get; set; }

    public Optional<string> Title { get; set; }
}
