/*
 * Request to delete an invoice attachment by id, returning a DeleteResultCode.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeleteInvoiceAttachmentCommand : ICommandWithResult<DeleteResultCode>
{
    public required int InvoiceAttachmentId { get; set; }
}
