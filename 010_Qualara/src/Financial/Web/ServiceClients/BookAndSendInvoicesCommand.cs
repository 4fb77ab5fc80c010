/*
 * Only InvoicesFilter is required. Printing, report id, selected ids and send method are each
 * wrapped in Optional and may be left out of the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class BookAndSendInvoicesCommand : ICommand
{
    public required InvoicesFilter InvoicesFilter { get; set; }
    public Optional<bool> IsPrintingPossible { get; set; }
    public Optional<int> ReportId { get; set; }
    public Optional<SelectedIds> SelectedIds { get; set; }
    public Optional<SendBookedInvoiceMethod> SendMethod { get; set; }
}
