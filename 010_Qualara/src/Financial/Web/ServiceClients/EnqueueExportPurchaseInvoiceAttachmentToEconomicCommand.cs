/*
 * Request to queue an export of one purchase invoice attachment, identified by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class EnqueueExportPurchaseInvoiceAttachmentToEconomicCommand : ICommand
{
    public required int PurchaseInvoiceAttachmentId { get; set; }
}
