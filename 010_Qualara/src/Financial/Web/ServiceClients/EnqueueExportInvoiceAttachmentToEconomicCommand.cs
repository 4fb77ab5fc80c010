/*
 * Request to queue an export of one invoice attachment, identified by its id.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class EnqueueExportInvoiceAttachmentToEconomicCommand : ICommand
{
    public required int InvoiceAttachmentId { get; set; }
}
