// Generated
#nullable disable

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests a rebooking of invoices chosen by a required filter, together with optional
/// SelectedIds.
/// </summary>
public class RebookInvoicesCommand : ICommand
{
    public required InvoicesFilter Filter { get; set; }

    public Optional<SelectedIds> SelectedIds { get; set; }
}
