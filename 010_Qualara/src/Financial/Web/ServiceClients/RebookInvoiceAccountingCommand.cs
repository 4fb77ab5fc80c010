// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that accounting be rebooked for the one invoice named by InvoiceId.
/// </summary>
public class RebookInvoiceAccountingCommand : ICommand
{
    public required int InvoiceId { get; set; }
}
