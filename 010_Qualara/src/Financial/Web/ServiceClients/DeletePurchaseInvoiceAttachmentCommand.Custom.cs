/*
 * Request to delete a purchase invoice attachment by id, returning a DeleteResultCode.
 */
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Financial.Web.ServiceClients;

public partial class DeletePurchaseInvoiceAttachmentCommand : ICommandWithResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>
{
    public required int PurchaseInvoiceAttachmentId { get; set; }
}
