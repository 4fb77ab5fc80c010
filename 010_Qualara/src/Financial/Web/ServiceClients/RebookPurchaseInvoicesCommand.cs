// Generated
#nullable disable

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests a rebooking of purchase invoices chosen by a required filter, together with optional
/// SelectedIds.
/// </summary>
public class RebookPurchaseInvoicesCommand : ICommand
{
    public required PurchaseInvoicesFilter Filter { get; set; }

    public Optional<SelectedIds> SelectedIds { get; set; }
}
